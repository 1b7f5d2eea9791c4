/*
 * Carries the Salesforce contact calls: create, update, consent update, note upsert and delete.
 * Update inherits every create field and adds the RemoteId of the contact to change. Consent flags
 * can also be changed alone through UpdateGDPRSettingsContactRequest, without resending the rest
 * of the contact. The note, consent and delete requests address a record by remote id plus
 * ContactType, and all of them accept an optional UserId.
 */
using CYVITIX.Salesforce.Contract.Enums;
using CYVITIX.Service.Base.Models.Responses;

namespace CYVITIX.Salesforce.Contract.Models.Contacts
{
    public class CreateContactRequest
    {
        public string? Title { get; set; }
        public string FirstName { get; set; } = string.Empty;
        public string LastName { get; set; } = string.Empty;
        public string? JobTitle { get; set; }
        public string? Email { get; set; }
        public string? Phone { get; set; }
        public string? MobilePhone { get; set; }
        public ContactType ContactType { get; set; }
        public string? RemoteAccountId { get; set; }
        public AddressInformationData? AddressInformation { get; set; }
        public string? UserId { get; set; }
        public Dictionary<string, string>? CustomFields { get; set; }
        /// <summary>
        /// Plain bools, so a request that never sets a consent flag sends false rather than leaving
        /// it unknown.
        /// </summary>
        public bool CallConsented { get; set; }
        public bool EmailConsented { get; set; }
        public string? Company { get; set; }
        public bool IsPackageInstall { get; set; }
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

    public class UpdateGDPRSettingsContactRequest
    {
        public string RemoteContactId { get; set; } = string.Empty;
        public string? UserId { get; set; }
        public bool CallConsented { get; set; }
        public bool EmailConsented { get; set; }
        /// <summary>
        /// Set this together with RemoteContactId; if left unset, it falls back to Lead, the enum's
        /// default.
        /// </summary>
        public ContactType ContactType { get; set; }
        public bool IsPackageInstall { get; set; }
    }

    public class UpdateGDPRSettingsContactResponse : GrpcResponse
    {
    }

    public class UpsertNoteToContactRequest
    {
        public string Title { get; set; } = string.Empty;
        public string? Body { get; set; }
        public ContactType ContactType { get; set; }
        public string RemoteContactId { get; set; } = string.Empty;
        public string? UserId { get; set; }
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
        /// <summary>
        /// Not part of the constructor, so set it afterwards when a user has to be named.
        /// </summary>
        public string? UserId { get; set; }
    }

    public class DeleteContactResponse : GrpcResponse
    {
    }
}
