/*
 * Carries the Salesforce email activity call. The request holds sender, subject, bodies, date, and
 * an optional owner, user and attachment, and it addresses recipients only through
 * RemoteToContactIds, which starts as an empty array. The response returns the new RemoteId.
 */
using CYVITIX.Service.Base.Models.Responses;

namespace CYVITIX.Salesforce.Contract.Models.Activities
{
    public class CreateEmailActivityRequest
    {
        public string FromAddress { get; set; } = string.Empty;
        public string? FromName { get; set; }
        public string? Subject { get; set; }
        public string? HtmlBody { get; set; }
        public string? TextBody { get; set; }
        public DateTime MessageDate { get; set; }
        public string? RemoteOwnerId { get; set; }
        public string[] RemoteToContactIds { get; set; } = Array.Empty<string>();
        public string? UserId { get; set; }
        public string? AttachmentName { get; set; }
        public string? AttachmentUrl { get; set; }
    }

    public class CreateEmailActivityResponse : GrpcResponse
    {
        public string? RemoteId { get; set; }
    }
}
