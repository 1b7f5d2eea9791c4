/*
 * Call states and outcomes in the HubSpot contract; CreateCallActivityRequest uses them for both
 * Status and CallDisposition.
 */
namespace CYVITIX.Hubspot.Contract.Enums
{
    public enum ActivityStatus
    {
        Created,
        Busy,
        Canceled,
        Completed,
        Diverted,
        Initiated,
        InProgress,
        NoAnswer,
        Paused,
        Queued,
        Ringing,
        Voicemail,
        Missed
    }
}
