/*
 * Person record: an optional remote id, a lead-or-contact kind, name, job, email and phone fields,
 * and nested address and GDPR consent objects.
 */
using CYVITIX.Service.Datastore.Postgres.Enums;
using CYVITIX.Service.Datastore.Postgres.Models.Contacts;

namespace CYVITIX.Service.Datastore.Postgres.DomainModels
{
    public class Contact
    {
        public string? RemoteId { get; set; }
        /// <summary>
        /// Lead when never set, since Lead is the enum's zero value.
        /// </summary>
        public ContactType ContactType { get; set; }
        public string? Title { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? JobTitle { get; set; }
        public string? Email { get; set; }
        public string? Phone { get; set; }
        public string? MobilePhone { get; set; }
        public AddressInformation? AddressInformation { get; set; }
        public GdprSettings? GdprSettings { get; set; }
    }
}
