/*
 * Links a campaign member to a contact by its remote identifier.
 */
namespace CYVITIX.Services.CRM.Models.Campaign
{
    public class CampaignMemberData
    {
        public string RemoteContactId { get; set; } = string.Empty;
    }
}
