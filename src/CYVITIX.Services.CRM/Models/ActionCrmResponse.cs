/*
 * Response that can carry a remote identifier alongside the base error state.
 */
namespace CYVITIX.Services.CRM.Models
{
    public class ActionCrmResponse : BaseCrmResponse
    {
        public string? RemoteId { get; set; }
    }
}
