/*
 * Declares the operations on records held in a remote CRM, grouped by record kind: contacts,
 * accounts, email activity, cases, opportunities, campaigns, custom fields and bookmarks. Every
 * call takes a tenant code and a cancellation token that defaults to none, and names the acting
 * user either by id or as a User object. Remote records are addressed by string ids, and custom
 * field values travel as string-to-string dictionaries. Writes return an action result, while
 * reads return object, list or paged results.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using CYVITIX.Service.Base.Models.Request;
using CYVITIX.Service.Datastore.Postgres.DomainModels;
using CYVITIX.Service.Datastore.Postgres.Enums;

using CYVITIX.Salesforce.Contract.Models.Objects;
using CYVITIX.Services.CRM.Enums;
using CYVITIX.Services.CRM.Models;
using CYVITIX.Services.CRM.Models.Accounts;
using CYVITIX.Services.CRM.Models.Campaign;
using CYVITIX.Services.CRM.Models.Contacts;
using CYVITIX.Services.CRM.Models.CustomFields;



namespace CYVITIX.Services.CRM.Services
{
    public interface ICRMService
    {
        // Contacts
        Task<ActionCrmResponse> CreateContactAsync(string tenantCode, bool isPackageInstall, string userId, Contact contact, string remoteAccountId, string companyName = null, Dictionary<string, string> customFields = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// Takes exactly the same parameters as CreateContactAsync, so the caller decides between
        /// create and update by choosing the method.
        /// </summary>
        Task<ActionCrmResponse> UpdateContactAsync(string tenantCode, bool isPackageInstall, string userId, Contact contact, string remoteAccountId, string companyName = null, Dictionary<string, string> customFields = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// Unlike the full update, this takes no company name or custom fields.
        /// </summary>
        Task<ActionCrmResponse> UpdateContactTypeAsync(string tenantCode, bool isPackageInstall, string userId, Contact contact, string remoteAccountId, CancellationToken cancellationToken = default);
        /// <summary>
        /// Addresses the contact by remote id plus a ContactType rather than by a Contact object,
        /// so the caller must already know both; DeleteContactAsync follows the same pattern.
        /// </summary>
        Task<ActionCrmResponse> UpdateContactGdprAsync(string tenantCode, bool isPackageInstall, string userId, string remoteContactId, ContactType contactType, GDPRSettingsData gdprSettings, CancellationToken cancellationToken = default);
        /// <summary>
        /// Unlike the other contact writes, this takes no isPackageInstall flag.
        /// </summary>
        Task<ActionCrmResponse> UpsertContactNoteAsync(string tenantCode, string userId, Contact contact, Note note, CancellationToken cancellationToken = default);
        Task<ActionCrmResponse> DeleteContactAsync(string tenantCode, string userId, string remoteContactId, ContactType contactType, CancellationToken cancellationToken = default);

        // Account
        Task<ActionCrmResponse> CreateAccountAsync(string tenantCode, bool isPackageInstall, string userId, CRMAccountData account, Dictionary<string, string> customFields, CancellationToken cancellationToken = default);
        Task<ActionCrmResponse> UpdateAccountAsync(string tenantCode, bool isPackageInstall, string userId, string remoteAccountId, CRMAccountData account, Dictionary<string, string> customFields = null, CancellationToken cancellationToken = default);
        Task<ObjectCrmResponse<CRMAccountData>> GetAccountAsync(string tenantCode, string userId, string remoteAccountId, CancellationToken cancellationToken = default);
        Task<PagedCrmResponse<CRMAccountData>> ListAccountAsync(string tenantCode, string userId, GrpcPagedRequest pagedData, CancellationToken cancellationToken = default);
        Task<ActionCrmResponse> DeleteAccountAsync(string tenantCode, string userId, string remoteAccountId, CancellationToken cancellationToken = default);

        // Activity
        Task<ActionCrmResponse> CreateEmailActivityAsync(string tenantCode, User user, EmailRecord email, IEnumerable<string> contactRemoteIds, CancellationToken cancellationToken = default);

        // Case
        Task<ActionCrmResponse> CreateCaseAsync(string tenantCode, bool isPackageInstall, User user, Case caseDocument, bool isLinkToAccount, string remoteContactId = null, string remoteAccountId = null, Dictionary<string, string> customFields = null, CancellationToken cancellationToken = default);

        // Opportunity
        Task<ActionCrmResponse> CreateOpportunityAsync(string tenantCode, bool isPackageInstall, User user, Opportunity opportunity, string remoteContactId, string remoteAccountId = null, Dictionary<string, string> customFields = null, CancellationToken cancellationToken = default);

        // Campaign
        Task<PagedCrmResponse<CampaignData>> GetCandidateCampaignsAsync(string tenantCode, string userId, GrpcPagedRequest pagedRequest, string searchTerm = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// Metadata is looked up by campaign id, whereas content is fetched as raw bytes by
        /// document id, one document per call.
        /// </summary>
        Task<ListCrmResponse<CampaignDocumentMetadata>> GetCampaignDocumentMetadataAsync(string tenantCode, string userId, string remoteCampaignId, CancellationToken cancellationToken = default);
        Task<ObjectCrmResponse<byte[]>> GetCampaignDocumentContentAsync(string tenantCode, string userId, string remoteDocumentId, CancellationToken cancellationToken = default);
        Task<PagedCrmResponse<string>> GetCampaignMembersAsync(string tenantCode, string userId, GrpcPagedRequest pagedRequest, string remoteCampaignId, CancellationToken cancellationToken = default);

        // Custom Fields
        Task<PagedCrmResponse<CRMCustomField>> GetAllCustomFieldMetadataAsync(string tenantCode, string userId, GrpcPagedRequest pagedRequest, CRMObjectType objectType, CancellationToken cancellationToken = default);
        Task<ObjectCrmResponse<CRMCustomField>> GetCustomFieldMetadataAsync(string tenantCode, string userId, CRMObjectType objectType, string remotePropertyName, CancellationToken cancellationToken = default);
        Task<ObjectCrmResponse<Dictionary<string, string>>> GetCustomFieldDataAsync(string tenantCode, string userId, CRMObjectType objectType, string remoteObjectId, CancellationToken cancellationToken = default);
        Task<ActionCrmResponse> UpdateCustomFieldDataAsync(string tenantCode, string userId, CRMObjectType objectType, string remoteObjectId, Dictionary<string, string> customFields, CancellationToken cancellationToken = default);

        // Campaign Only
        public Task<ObjectCrmResponse<CampaignData>> GetCampaignAsync(string tenantCode, string userId, string remoteCampaignId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Both bookmark calls take a single request object and report only an action result.
        /// </summary>
        Task<ActionCrmResponse> CreateBookmarkDefinitionAsync(string tenantCode, string userId, CreateBookmarkDefinitionRequest request, CancellationToken cancellationToken = default);
        Task<ActionCrmResponse> CreateBookmarkAsync(string tenantCode, string userId, CreateBookmarkRequest request, CancellationToken cancellationToken = default);
    }
}
