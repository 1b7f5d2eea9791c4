/*
 * Response carrying one result of type T, which may be null.
 */
namespace CYVITIX.Services.CRM.Models
{
    public class ObjectCrmResponse<T> : BaseCrmResponse
    {
        public T? Data { get; set; }
    }
}
