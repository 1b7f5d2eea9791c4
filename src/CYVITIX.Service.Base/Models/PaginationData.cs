/*
 * Describes one returned page: its number, its size and the total item count.
 */
namespace CYVITIX.Service.Base.Models
{
    public class PaginationData
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public int TotalCount { get; set; }
    }
}
