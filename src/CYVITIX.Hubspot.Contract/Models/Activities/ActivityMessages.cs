/*
 * Carries the HubSpot activity calls: creating and updating call activities, and creating email
 * activities. A call activity is tied to a contact by RemoteContactId and optionally to an owner
 * by RemoteOwnerId. Its Status and CallDisposition both take ActivityStatus values. The update
 * request inherits every call field and adds the RemoteId of the activity to change, while both
 * create responses return a new RemoteId.
 */
using CYVITIX.Hubspot.Contract.Enums;
using CYVITIX.Service.Base.Models.Responses;

namespace CYVITIX.Hubspot.Contract.Models.Activities
{
    public class CreateCallActivityRequest
    {
        public string Subject { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public DateTime ActivityDate { get; set; }
        /// <summary>
        /// Nullable, so an unknown duration stays distinct from a call of zero seconds.
        /// </summary>
        public int? CallDurationInSeconds { get; set; }
        public string RemoteContactId { get; set; } = string.Empty;
        public string? RemoteOwnerId { get; set; }
        public ActivityStatus Status { get; set; }
        public ActivityStatus CallDisposition { get; set; }
        public CallType? CallType { get; set; }
        public string? CampaignName { get; set; }
        public decimal? CallCost { get; set; }
    }

    public class CreateCallActivityResponse : GrpcResponse
    {
        public string? RemoteId { get; set; }
    }

    public class UpdateCallActivityRequest : CreateCallActivityRequest
    {
        public string RemoteId { get; set; } = string.Empty;
    }

    public class UpdateCallActivityResponse : GrpcResponse
    {
    }

    public class CreateEmailActivityRequest
    {
        public string FromAddress { get; set; } = string.Empty;
        public string? FromName { get; set; }
        public string[]? ToAddress { get; set; }
        public string? Subject { get; set; }
        public string? HtmlBody { get; set; }
        public string? TextBody { get; set; }
        public DateTime MessageDate { get; set; }
        public string? RemoteOwnerId { get; set; }
        public string[] ToIds { get; set; } = Array.Empty<string>();
        public string? AttachmentName { get; set; }
        /// <summary>
        /// Unlike the nullable AttachmentName, this starts as an empty string, so a request without
        /// an attachment still carries a non-null URL.
        /// </summary>
        public string AttachmentUrl { get; set; } = string.Empty;
    }

    public class CreateEmailActivityResponse : GrpcResponse
    {
        public string? RemoteId { get; set; }
    }
}
