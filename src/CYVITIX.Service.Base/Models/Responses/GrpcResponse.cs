/*
 * Base reply carrying an optional error whose title and details default to empty strings.
 */
namespace CYVITIX.Service.Base.Models.Responses
{
    public class GrpcResponse
    {
        public GrpcError? Error { get; set; }
    }

    public class GrpcError
    {
        public string Title { get; set; } = string.Empty;
        public string Details { get; set; } = string.Empty;
    }
}
