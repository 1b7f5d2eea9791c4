/*
 * Paging input for requests; left unset, it asks for page 1 of 10 items.
 */
namespace CYVITIX.Service.Base.Models.Request
{
    public class GrpcPagedRequest
    {
        public int PageNumber { get; set; } = 1;
        public int PageSize { get; set; } = 10;
    }
}
