/*
 * Response carrying an array of results, which is null when none was set.
 */
namespace CYVITIX.Services.CRM.Models
{
    public class ListCrmResponse<T> : BaseCrmResponse
    {
        public T[]? Data { get; set; }
    }
}
