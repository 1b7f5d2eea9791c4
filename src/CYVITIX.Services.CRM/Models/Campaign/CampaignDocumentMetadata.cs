/*
 * Metadata for a campaign document: remote identifier, name, size and an optional file type.
 */
namespace CYVITIX.Services.CRM.Models.Campaign
{
    public class CampaignDocumentMetadata
    {
        public string RemoteId { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public long Size { get; set; }
        public string? FileType { get; set; }
    }
}
