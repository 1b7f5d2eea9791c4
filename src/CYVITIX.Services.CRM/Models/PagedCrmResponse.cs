/*
 * Response carrying one page of results with optional pagination details.
 */
using CYVITIX.Service.Base.Models;

namespace CYVITIX.Services.CRM.Models
{
    public class PagedCrmResponse<T> : BaseCrmResponse
    {
        public T[]? Data { get; set; }
        public PaginationData? PaginationData { get; set; }
    }

}
