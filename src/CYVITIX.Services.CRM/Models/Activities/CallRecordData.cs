/*
 * Describes one call to be recorded as a CRM activity. Text and identifier fields start as empty
 * strings, while duration, cost and the related item stay null when they are absent.
 */
namespace CYVITIX.Services.CRM.Models.Activities
{
    public class CallRecordData
    {
        public string Subject { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public DateTime ActivityDate { get; set; }
        public string RemoteContactId { get; set; } = string.Empty;
        public string Status { get; set; } = string.Empty;
        public string CallDirection { get; set; } = string.Empty;
        public int? CallDurationInSeconds { get; set; }
        public decimal? CallCost { get; set; }
        public string? RemoteRelatedItemId { get; set; }
    }
}
