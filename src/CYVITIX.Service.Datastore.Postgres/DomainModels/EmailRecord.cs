/*
 * Stored email: sender, recipients as a string map, subject, body and its format, an optional
 * creation time and one attachment by name and URL.
 */
using CYVITIX.Service.Datastore.Postgres.Enums;

namespace CYVITIX.Service.Datastore.Postgres.DomainModels
{
    public class EmailRecord
    {
        public string? FromAddress { get; set; }
        public Dictionary<string, string>? ToAddress { get; set; }
        public string? Subject { get; set; }
        public string? Body { get; set; }
        /// <summary>
        /// Html when never set, since Html is the zero value.
        /// </summary>
        public EmailBodyType BodyType { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string? AttachmentFileName { get; set; }
        public string? AttachmentUrl { get; set; }
    }
}
