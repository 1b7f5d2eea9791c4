/*
 * Campaign with a remote identifier and a name; its start and end dates may be null.
 */
namespace CYVITIX.Services.CRM.Models.Campaign
{
    public class CampaignData
    {
        public string RemoteId { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }

}
