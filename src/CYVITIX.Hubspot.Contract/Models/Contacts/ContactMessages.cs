/*
 * Carries the HubSpot contact calls: create, update, delete, and upserting a note on a contact.
 * Create and update share one field set by inheritance, with update adding the RemoteId of the
 * contact to change. Notes and deletes address a record by its remote id together with a
 * ContactType, so the same call shape serves leads and contacts.
 */
using CYVITIX.Hubspot.Contract.Enums;
using CYVITIX.Service.Base.Models.Responses;

namespace CYVITIX.Hubspot.Contract.Models.Contacts
{
    public class CreateContactRequest
    {
        /// <summary>
        /// Title, FirstName and LastName start as empty strings rather than null, whereas the
        /// Salesforce contract keeps Title nullable.
        /// </summary>
        public string Title { get; set; } = string.Empty;
        public string FirstName { get; set; } = string.Empty;
        public string LastName { get; set; } = string.Empty;
        public string? JobTitle { get; set; }
        public string? Email { get; set; }
        public string? Phone { get; set; }
        public string? MobilePhone { get; set; }
        public ContactType ContactType { get; set; }
        public string? UserId { get; set; }
        public string? RemoteAccountId { get; set; }
        public AddressInformationData? AddressInformation { get; set; }
    }

    public class CreateContactResponse : GrpcResponse
    {
        public string? RemoteId { get; set; }
    }

    public class UpdateContactRequest : CreateContactRequest
    {
        public string RemoteId { get; set; } = string.Empty;
    }

    public class UpdateContactResponse : GrpcResponse
    {
    }

    public class UpsertNoteToContactRequest
    {
        public string Title { get; set; } = string.Empty;
        public string? Body { get; set; }
        public ContactType ContactType { get; set; }
        /// <summary>
        /// Set this together with ContactType; an unset ContactType falls back to Lead, the enum's
        /// default.
        /// </summary>
        public string RemoteContactId { get; set; } = string.Empty;
    }

    public class UpsertNoteToContactResponse : GrpcResponse
    {
    }

    public class DeleteContactRequest
    {
        public DeleteContactRequest(string remoteId, ContactType contactType)
        {
            RemoteId = remoteId;
            ContactType = contactType;
        }

        public string RemoteId { get; set; }
        public ContactType ContactType { get; set; }
    }

    public class DeleteContactResponse : GrpcResponse
    {
    }
}
