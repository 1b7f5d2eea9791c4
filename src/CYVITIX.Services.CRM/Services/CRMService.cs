/*
 * Routes the program's CRM operations (contacts, accounts, activities, cases, opportunities,
 * campaigns, custom fields and bookmarks) to remote Salesforce and HubSpot gRPC services that are
 * found through service discovery. Each public method forwards its arguments to a private routine
 * in the Salesforce region. That routine resolves the remote service it needs, builds a contract
 * request from the program's own models, sends it with tenant metadata and maps the reply back. A
 * missing provider or an error in the reply comes back as an Exception on the returned CRM
 * response instead of being thrown. The HubSpot routines follow the same steps against the HubSpot
 * contracts, and the injected service wrappers, set once in the constructor, are the only state,
 * so calls may come in any order.
 */
using Grpc.Core;
using ProtoBuf.Grpc;
using CYVITIX.Salesforce.Contract.Models.Accounts;
using CYVITIX.Salesforce.Contract.Models.Activities;
using CYVITIX.Salesforce.Contract.Models.Campaigns;
using CYVITIX.Salesforce.Contract.Models.Contacts;
using CYVITIX.Salesforce.Contract.Models.CustomFields;
using CYVITIX.Salesforce.Contract.Models.Objects;
using CYVITIX.Salesforce.Contract.Services;
using CYVITIX.Service.Base.Models.Request;
using CYVITIX.Service.Base.Models.Responses;
using CYVITIX.Service.Base.Services.Discovery;
using CYVITIX.Service.Datastore.Postgres.DomainModels;
using CYVITIX.Service.Datastore.Postgres.Enums;
using CYVITIX.Service.Datastore.Postgres.Models.Contacts;
using CYVITIX.Services.CRM.Constants;
using CYVITIX.Services.CRM.Enums;
using CYVITIX.Services.CRM.Models;
using CYVITIX.Services.CRM.Models.Accounts;
using CYVITIX.Services.CRM.Models.Activities;
using CYVITIX.Services.CRM.Models.Campaign;
using CYVITIX.Services.CRM.Models.Contacts;
using CYVITIX.Services.CRM.Models.CustomFields;
using CYVITIX.Services.CRM.Models.Extensions;
using HubspotContactType = CYVITIX.Hubspot.Contract.Enums.ContactType;
using SalesforceContactType = CYVITIX.Salesforce.Contract.Enums.ContactType;
using CampaignData = CYVITIX.Services.CRM.Models.Campaign.CampaignData;
using CampaignDocumentMetadata = CYVITIX.Services.CRM.Models.Campaign.CampaignDocumentMetadata;

namespace CYVITIX.Services.CRM.Services
{
    /// <summary>
    /// Apart from the readonly service wrappers the instance keeps no state between calls. Each
    /// operation returns a response object: on failure its Exception property is set, and on
    /// success RemoteId or Data carries the result. Exceptions raised by the remote calls
    /// themselves are not caught anywhere in this class, so they reach the caller unchanged.
    /// </summary>
    [ServiceRegister.TransientService(false)]
    public class CRMService : ICRMService
    {
        /// <summary>
        /// Each wrapper gives its remote service through GetServiceAsync, which every routine calls
        /// again on each use and checks for null, and it gives the ServiceName used in the
        /// not-available messages. These four HubSpot wrappers are read only by the routines in the
        /// HubSpot region.
        /// </summary>
        private readonly IDiscoverableService<CYVITIX.Hubspot.Contract.Services.IAccountService> _hubspotAccountService;
        private readonly IDiscoverableService<CYVITIX.Hubspot.Contract.Services.IActivityService> _hubspotActivityService;
        private readonly IDiscoverableService<CYVITIX.Hubspot.Contract.Services.IContactService> _hubspotContactService;
        private readonly IDiscoverableService<CYVITIX.Hubspot.Contract.Services.IObjectService> _hubspotObjectService;
        /// <summary>
        /// The six Salesforce wrappers back every public method of the class, because each public
        /// method forwards to a routine in the Salesforce region. The account wrapper serves
        /// create, update, delete, get and list of accounts.
        /// </summary>
        private readonly IDiscoverableService<CYVITIX.Salesforce.Contract.Services.IAccountService> _salesforceAccountService;
        private readonly IDiscoverableService<CYVITIX.Salesforce.Contract.Services.IActivityService> _salesforceActivityService;
        private readonly IDiscoverableService<CYVITIX.Salesforce.Contract.Services.IContactService> _salesforceContactService;
        /// <summary>
        /// The campaign wrapper serves candidate campaign search, document metadata, document
        /// content, member listing and single campaign lookups.
        /// </summary>
        private readonly IDiscoverableService<CYVITIX.Salesforce.Contract.Services.ICampaignService> _salesforceCampaignService;
        /// <summary>
        /// The custom field wrapper serves the four custom-field routines: metadata for one
        /// property, metadata for all properties, reading values and updating values.
        /// </summary>
        private readonly IDiscoverableService<CYVITIX.Salesforce.Contract.Services.ICustomFieldService> _salesforceCustomFieldService;
        /// <summary>
        /// The object wrapper serves cases, opportunities, bookmark definitions and bookmarks.
        /// </summary>
        private readonly IDiscoverableService<CYVITIX.Salesforce.Contract.Services.IObjectService> _salesforceObjectService;

        /// <summary>
        /// Stores the ten discovery wrappers without checking them for null. A null wrapper would
        /// fail only when a routine first calls GetServiceAsync on it, not here.
        /// </summary>
        public CRMService(IDiscoverableService<CYVITIX.Hubspot.Contract.Services.IActivityService> hubspotActivityService,
                          IDiscoverableService<CYVITIX.Hubspot.Contract.Services.IAccountService> hubspotAccountService,
                          IDiscoverableService<CYVITIX.Hubspot.Contract.Services.IContactService> hubspotContactService,
                          IDiscoverableService<CYVITIX.Hubspot.Contract.Services.IObjectService> hubspotObjectService,
                          IDiscoverableService<CYVITIX.Salesforce.Contract.Services.IAccountService> salesforceAccountService,
                          IDiscoverableService<CYVITIX.Salesforce.Contract.Services.IActivityService> salesforceActivityService,
                          IDiscoverableService<CYVITIX.Salesforce.Contract.Services.IContactService> salesforceContactService,
                          IDiscoverableService<CYVITIX.Salesforce.Contract.Services.ICampaignService> salesforceCampaignService,
                          IDiscoverableService<CYVITIX.Salesforce.Contract.Services.ICustomFieldService> salesforceCustomFieldService,
                          IDiscoverableService<CYVITIX.Salesforce.Contract.Services.IObjectService> salesforceObjectService)
        {
            _hubspotAccountService = hubspotAccountService;
            _hubspotActivityService = hubspotActivityService;
            _hubspotContactService = hubspotContactService;
            _hubspotObjectService = hubspotObjectService;
            _salesforceAccountService = salesforceAccountService;
            _salesforceActivityService = salesforceActivityService;
            _salesforceContactService = salesforceContactService;
            _salesforceObjectService = salesforceObjectService;
            _salesforceCampaignService = salesforceCampaignService;
            _salesforceCustomFieldService = salesforceCustomFieldService;
        }

        /// <summary>
        /// Stores the same ten dependencies as the other constructor. The two differ only in
        /// whether the HubSpot account wrapper or the HubSpot activity wrapper comes first in the
        /// parameter list; the field assignments are identical.
        /// </summary>
        public CRMService(IDiscoverableService<CYVITIX.Hubspot.Contract.Services.IAccountService> hubspotAccountService,
                          IDiscoverableService<CYVITIX.Hubspot.Contract.Services.IActivityService> hubspotActivityService,
                          IDiscoverableService<CYVITIX.Hubspot.Contract.Services.IContactService> hubspotContactService,
                          IDiscoverableService<CYVITIX.Hubspot.Contract.Services.IObjectService> hubspotObjectService,
                          IDiscoverableService<CYVITIX.Salesforce.Contract.Services.IAccountService> salesforceAccountService,
                          IDiscoverableService<CYVITIX.Salesforce.Contract.Services.IActivityService> salesforceActivityService,
                          IDiscoverableService<CYVITIX.Salesforce.Contract.Services.IContactService> salesforceContactService,
                          IDiscoverableService<CYVITIX.Salesforce.Contract.Services.ICampaignService> salesforceCampaignService,
                          IDiscoverableService<CYVITIX.Salesforce.Contract.Services.ICustomFieldService> salesforceCustomFieldService,
                          IDiscoverableService<CYVITIX.Salesforce.Contract.Services.IObjectService> salesforceObjectService)
        {
            _hubspotAccountService = hubspotAccountService;
            _hubspotActivityService = hubspotActivityService;
            _hubspotContactService = hubspotContactService;
            _hubspotObjectService = hubspotObjectService;
            _salesforceAccountService = salesforceAccountService;
            _salesforceActivityService = salesforceActivityService;
            _salesforceContactService = salesforceContactService;
            _salesforceObjectService = salesforceObjectService;
            _salesforceCampaignService = salesforceCampaignService;
            _salesforceCustomFieldService = salesforceCustomFieldService;
        }


        /// <summary>
        /// Creates a Salesforce contact or lead from the program's contact. companyName and
        /// customFields are forwarded as the request's Company and CustomFields. On success
        /// RemoteId is the id returned by the remote service.
        /// </summary>
        public async Task<ActionCrmResponse> CreateContactAsync(string tenantCode, bool isPackageInstall, string userId, Contact contact, string? remoteAccountId, string? companyName = null, Dictionary<string, string>? customFields = null, CancellationToken cancellationToken = default)
        {            
            return await CreateSalesforceContactAsync(tenantCode, isPackageInstall, userId, contact, remoteAccountId, companyName, customFields, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Updates an existing Salesforce record identified by contact.RemoteId. The RemoteId on
        /// the result is that same input id echoed back, not a value read from the reply.
        /// </summary>
        public async Task<ActionCrmResponse> UpdateContactAsync(
    string tenantCode,
    bool isPackageInstall,
    string userId,
    Contact contact,
    string? remoteAccountId,
    string? companyName = null,
    Dictionary<string, string>? customFields = null,
    CancellationToken cancellationToken = default)
        {
            // Every field is passed through unchanged; the isPackageInstall flag reaches the
            // request as IsPackageInstall.
            return await UpdateSalesforceContactAsync(tenantCode, isPackageInstall, userId, contact, remoteAccountId, companyName, customFields, cancellationToken).ConfigureAwait(false);

        }

        /// <summary>
        /// Goes through the full update path with companyName and customFields set to null. The
        /// whole contact is therefore sent (names, email, phones, address, consent flags and the
        /// new type), not only the type.
        /// </summary>
        public async Task<ActionCrmResponse> UpdateContactTypeAsync(string tenantCode,
            bool isPackageInstall,
            string userId, Contact contact, string? remoteAccountId, CancellationToken cancellationToken = default)
        {
            return await UpdateSalesforceContactAsync(tenantCode, isPackageInstall, userId, contact, remoteAccountId, null, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Unlike UpdateContactAsync, this sends only the two consent flags and the mapped contact
        /// type for the record named by remoteContactId. Names, address and other contact fields
        /// are left out of the request.
        /// </summary>
        public async Task<ActionCrmResponse> UpdateContactGdprAsync(string tenantCode,
            bool isPackageInstall, string userId, string remoteContactId, ContactType contactType, GDPRSettingsData gdprSettings, CancellationToken cancellationToken = default)
        {
            return await UpdateSalesforceGDPRSettingsAsync(tenantCode, isPackageInstall, userId, remoteContactId, contactType, gdprSettings, cancellationToken).ConfigureAwait(false);
        }


        /// <summary>
        /// Adds or replaces a note on the contact named by contact.RemoteId. The result echoes that
        /// id.
        /// </summary>
        public async Task<ActionCrmResponse> UpsertContactNoteAsync(string tenantCode, string userId, Contact contact, Note note, CancellationToken cancellationToken = default)
        {
            return await UpsertSalesforceContactNoteAsync(tenantCode, userId, contact, note, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// contactType decides whether the remote side treats remoteId as a lead or a contact,
        /// after ToSalesforceEnum has mapped it.
        /// </summary>
        public async Task<ActionCrmResponse> DeleteContactAsync(string tenantCode, string userId, string? remoteId, ContactType contactType, CancellationToken cancellationToken = default)
        {
            return await DeleteSalesforceContactAsync(tenantCode, userId, remoteId, contactType, cancellationToken).ConfigureAwait(false);
        }




        /// <summary>
        /// customFields is declared non-null here and forwarded as the request's CustomFields. The
        /// new account's id comes back as RemoteId.
        /// </summary>
        public async Task<ActionCrmResponse> CreateAccountAsync(string tenantCode, bool isPackageInstall, string? userId, CRMAccountData account, Dictionary<string, string> customFields, CancellationToken cancellationToken = default)
        {
            return await CreateSalesforceAccountAsync(tenantCode, isPackageInstall, userId, account, customFields, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// customFields defaults to null, and the ! only silences the nullable warning for the
        /// Salesforce routine's non-nullable parameter. A null dictionary is passed on as null.
        /// </summary>
        public async Task<ActionCrmResponse> UpdateAccountAsync(string tenantCode,
            bool isPackageInstall, string? userId, string remoteAccountId, CRMAccountData account, Dictionary<string, string>? customFields = null, CancellationToken cancellationToken = default)
        {
            return await UpdateSalesforceAccountAsync(tenantCode, isPackageInstall, userId, remoteAccountId, account, customFields!, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// tenantCode is nullable here but is used as the tenant header value further on. A null
        /// value is not replaced with anything before it reaches the call metadata.
        /// </summary>
        public async Task<ObjectCrmResponse<CRMAccountData>> GetAccountAsync(string? tenantCode, string? userId, string remoteAccountId, CancellationToken cancellationToken = default)
        {
            return await GetSalesforceAccountAsync(tenantCode, userId, remoteAccountId, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns one page of accounts. The caller's GrpcPagedRequest is handed to the remote
        /// request unchanged, and the remote pagination is copied back.
        /// </summary>
        public async Task<PagedCrmResponse<CRMAccountData>> ListAccountAsync(string tenantCode, string? userId, GrpcPagedRequest pagedData, CancellationToken cancellationToken = default)
        {
            return await ListSalesforceAccountsAsync(tenantCode, userId, pagedData, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// On success the result echoes remoteAccountId, because the reply carries no id of its
        /// own.
        /// </summary>
        public async Task<ActionCrmResponse> DeleteAccountAsync(string tenantCode, string? userId, string remoteAccountId, CancellationToken cancellationToken = default)
        {
            return await DeleteSalesforceAccountAsync(tenantCode, userId, remoteAccountId, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Logs a sent email as a Salesforce activity linked to every id in contactRemoteIds. The
        /// sender name comes from user.DisplayName.
        /// </summary>
        public async Task<ActionCrmResponse> CreateEmailActivityAsync(string tenantCode, User user, EmailRecord email, IEnumerable<string> contactRemoteIds, CancellationToken cancellationToken = default)
        {
            return await CreateSalesforceEmailActivityAsync(tenantCode, user, email, contactRemoteIds, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// isLinkToAccount chooses which of remoteContactId and remoteAccountId is sent. The other
        /// id is dropped even when it is supplied.
        /// </summary>
        public async Task<ActionCrmResponse> CreateCaseAsync(string tenantCode,
            bool isPackageInstall, User user, Case caseDocument,
            bool isLinkToAccount, string? remoteContactId = null,
            string? remoteAccountId = null, Dictionary<string, string>? customFields = null,
            CancellationToken cancellationToken = default)
        {
            return await CreateSalesforceCaseAsync(tenantCode, isPackageInstall, user, caseDocument, isLinkToAccount, remoteContactId, remoteAccountId, customFields, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// remoteContactId is required while remoteAccountId is optional. The opportunity's own
        /// RemoteId is sent as the request's OpportunityId.
        /// </summary>
        public async Task<ActionCrmResponse> CreateOpportunityAsync(string tenantCode, bool isPackageInstall, User user, Opportunity opportunity, string remoteContactId, string? remoteAccountId = null, Dictionary<string, string>? customFields = null, CancellationToken cancellationToken = default)
        {
            return await CreateSalesforceOpportunityAsync(tenantCode, isPackageInstall, user, opportunity, remoteContactId, remoteAccountId, customFields, cancellationToken).ConfigureAwait(false);
        }



        /// <summary>
        /// searchTerm is optional and goes into the request's SeachTerm property as given, or as
        /// null when it is omitted.
        /// </summary>
        public async Task<PagedCrmResponse<CampaignData>> GetCandidateCampaignsAsync(string tenantCode,
            string? userId, GrpcPagedRequest pagedRequest, string? searchTerm = null, CancellationToken cancellationToken = default)
        {
            return await GetSalesforceCandidateCampaignsAsync(tenantCode, userId, pagedRequest, searchTerm, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Lists the metadata of the documents attached to one campaign. This result is a plain
        /// list with no paging.
        /// </summary>
        public async Task<ListCrmResponse<CampaignDocumentMetadata>> GetCampaignDocumentMetadataAsync(string tenantCode, string? userId, string remoteCampaignId, CancellationToken cancellationToken = default)
        {
            return await GetSalesforceCampaignDocumentMetadataAsync(tenantCode, userId, remoteCampaignId, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Downloads one campaign document as raw bytes, identified by its remote document id.
        /// </summary>
        public async Task<ObjectCrmResponse<byte[]>> GetCampaignDocumentContentAsync(string tenantCode,
            string? userId, string remoteDocumentId, CancellationToken cancellationToken = default)
        {
            return await GetSalesforceCampaignDocumentContentAsync(tenantCode, userId, remoteDocumentId, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns one page of campaign member ids as strings, exactly as the remote service sends
        /// them.
        /// </summary>
        public async Task<PagedCrmResponse<string>> GetCampaignMembersAsync(string tenantCode,
            string? userId, GrpcPagedRequest pagedRequest, string remoteCampaignId, CancellationToken cancellationToken = default)

        {
            return await GetSalesforceCampaignMembersAsync(tenantCode, userId, pagedRequest, remoteCampaignId, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Looks up the definition of one custom property, named by remotePropertyName, on the
        /// given object type.
        /// </summary>
        public async Task<ObjectCrmResponse<CRMCustomField>> GetCustomFieldMetadataAsync(string tenantCode,
            string? userId, CRMObjectType objectType, string remotePropertyName, CancellationToken cancellationToken = default)
        {
            return await GetSalesforceCustomFieldMetadataAsync(tenantCode, userId, objectType, remotePropertyName, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the custom field values of one remote record as a dictionary of property name to
        /// string value.
        /// </summary>
        public async Task<ObjectCrmResponse<Dictionary<string, string>>> GetCustomFieldDataAsync(string tenantCode,
            string? userId, CRMObjectType objectType, string remoteObjectId, CancellationToken cancellationToken = default)
        {
            return await GetSalesforceCustomFieldDataAsync(tenantCode, userId, objectType, remoteObjectId, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the custom field definitions for an object type. The caller's paging request is
        /// forwarded to the remote service.
        /// </summary>
        public async Task<PagedCrmResponse<CRMCustomField>> GetAllCustomFieldMetadataAsync(string tenantCode,
            string? userId, GrpcPagedRequest pagedData, CRMObjectType objectType, CancellationToken cancellationToken = default)
        {
            return await GetSalesforceAllCustomFieldMetadataAsync(tenantCode, userId, pagedData, objectType, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Fetches a single campaign by its remote id and maps it into the program's CampaignData.
        /// </summary>
        public async Task<ObjectCrmResponse<CampaignData>> GetCampaignAsync(string tenantCode, string? userId, string remoteCampaignId, CancellationToken cancellationToken = default)
        {
            return await GetSalesforceCampaignAsync(tenantCode, userId, remoteCampaignId, cancellationToken).ConfigureAwait(false);
        }


        /// <summary>
        /// Writes the given custom field values onto one remote record. On success the result
        /// carries no RemoteId.
        /// </summary>
        public async Task<ActionCrmResponse> UpdateCustomFieldDataAsync(string tenantCode, string userId, CRMObjectType objectType, string remoteObjectId, Dictionary<string, string> customFields, CancellationToken cancellationToken = default)
        {
            return await UpdateSalesforceCustomFieldDataAsync(tenantCode, userId, objectType, remoteObjectId, customFields, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Passes the caller's request object to the remote object service as is. The login user id
        /// travels in call metadata instead of in the request.
        /// </summary>
        public async Task<ActionCrmResponse> CreateBookmarkDefinitionAsync(string tenantCode, string userId, CreateBookmarkDefinitionRequest request, CancellationToken cancellationToken = default)
        {
            return await CreateSalesforceBookmarkDefinitionAsync(tenantCode, userId, request, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Works like CreateBookmarkDefinitionAsync: the request is forwarded untouched and the
        /// user id is sent as a header.
        /// </summary>
        public async Task<ActionCrmResponse> CreateBookmarkAsync(string tenantCode, string userId, CreateBookmarkRequest request, CancellationToken cancellationToken = default)
        {
            return await CreateSalesforceBookmarkAsync(tenantCode, userId, request, cancellationToken).ConfigureAwait(false);
        }
        #region helper methods

        /// <summary>
        /// The returned CallOptions is turned into a protobuf-net.Grpc CallContext by implicit
        /// conversion. It carries the tenant header and the caller's token, so cancelling the token
        /// cancels the remote call.
        /// </summary>
        private static CallContext ConfigureCallContext(string tenantCode, CancellationToken cancellationToken)
        {
            // Every remote call needs the tenant code in the X-Tenant-Code header. It is not a
            // field of the request models.
            return new CallOptions(new Metadata { { "X-Tenant-Code", tenantCode } }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Used only by the two bookmark routines, whose contract requests carry no user id field.
        /// The login user therefore travels as a second header next to the tenant code.
        /// </summary>
        private static CallContext ConfigureCallContext(string tenantCode, string loginUserId, CancellationToken cancellationToken)
        {
            return new CallOptions(new Metadata
            {
                {"X-Tenant-Code", tenantCode },
                {
                    "X-Login-UserId", loginUserId
                }
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Turns any reply that derives from GrpcResponse into an ActionCrmResponse. Callers pass
        /// remoteIdResolver either to read the new id from the reply (r =&gt; r.RemoteId) or to
        /// echo an id they already hold (_ =&gt; remoteId) when the reply has none.
        /// </summary>
        private static ActionCrmResponse HandleResponse<T>(T response, Func<T, string?> remoteIdResolver)
    where T : GrpcResponse
        {
            // An error in the reply takes priority, and the resolver is not called. For example,
            // Title "NotFound" with Details "no record" becomes the message "NotFound: no record".
            if (response.Error is not null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"{response.Error.Title}: {response.Error.Details}")
                };
            }

            // Success path: RemoteId is whatever the resolver returns, and that may be null.
            return new ActionCrmResponse
            {
                RemoteId = remoteIdResolver(response)
            };
        }


        /// <summary>
        /// Copies street, city, country and postal code into the HubSpot address model. A null
        /// address gives null, so a contact or account without an address sends no
        /// AddressInformation.
        /// </summary>
        private static CYVITIX.Hubspot.Contract.Models.AddressInformationData? ToDataModel(AddressInformation? addressInformation)
        {
            if (addressInformation is not null)
            {
                return new CYVITIX.Hubspot.Contract.Models.AddressInformationData
                {
                    Street = addressInformation.Street,
                    City = addressInformation.City,
                    Country = addressInformation.Country,
                    PostalCode = addressInformation.PostalCode
                };
            }
            return null;
        }

        #endregion

        #region Hubspot Implementations

        /// <summary>
        /// Creates a HubSpot contact or lead. The steps are: resolve the contact service, map the
        /// contact type, build the request and return the new remote id through HandleResponse.
        /// </summary>
        private async Task<ActionCrmResponse> CreateHubSpotContactAsync(string tenantCode, string? userId, Contact contact, string? remoteAccountId, CancellationToken cancellationToken)
        {
            // Get contact service
            CYVITIX.Hubspot.Contract.Services.IContactService? contactService = await _hubspotContactService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            // When discovery finds no provider, the routine stops and returns the failure before
            // any request is built.
            if (contactService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_hubspotContactService.ServiceName} is not avaliable"),
                };
            }

            // Lead and Contact map one to one. Any other value falls back to Lead, so an
            // unrecognised type still creates a lead.
            HubspotContactType contactType = contact.ContactType switch
            {
                ContactType.Lead => HubspotContactType.Lead,
                ContactType.Contact => HubspotContactType.Contact,
                _ => HubspotContactType.Lead
            };

            // Here contact.Title goes to JobTitle and Title is sent empty, whereas the Salesforce
            // path sends Title and JobTitle separately. Null first or last names are sent as empty
            // strings.
            CYVITIX.Hubspot.Contract.Models.Contacts.CreateContactRequest request = new()
            {
                Title = string.Empty,
                FirstName = contact.FirstName ?? string.Empty,
                LastName = contact.LastName ?? string.Empty,
                JobTitle = contact.Title,
                Email = contact.Email,
                Phone = contact.Phone,
                MobilePhone = contact.MobilePhone,
                ContactType = contactType,
                UserId = userId,
                RemoteAccountId = remoteAccountId,
                AddressInformation = ToDataModel(contact.AddressInformation)
            };

            // Only the tenant header is attached. The user id travels inside the request as
            // UserId.
            CYVITIX.Hubspot.Contract.Models.Contacts.CreateContactResponse response = await contactService.CreateContactAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            return HandleResponse(response, r => r.RemoteId);
        }

        /// <summary>
        /// Updates the HubSpot record named by contact.RemoteId. It uses the same field mapping as
        /// the create routine plus the RemoteId.
        /// </summary>
        private async Task<ActionCrmResponse> UpdateHubSpotContactAsync(string tenantCode, string? userId, Contact contact, string? remoteAccountId, CancellationToken cancellationToken)
        {
            // Get contact service
            CYVITIX.Hubspot.Contract.Services.IContactService? contactService = await _hubspotContactService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (contactService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_hubspotContactService.ServiceName} is not avaliable"),
                };
            }

            HubspotContactType contactType = contact.ContactType switch
            {
                ContactType.Lead => HubspotContactType.Lead,
                ContactType.Contact => HubspotContactType.Contact,
                _ => HubspotContactType.Lead
            };

            // A null contact.RemoteId is sent as an empty string instead of null.
            CYVITIX.Hubspot.Contract.Models.Contacts.UpdateContactRequest request = new()
            {
                Title = string.Empty,
                FirstName = contact.FirstName ?? string.Empty,
                LastName = contact.LastName ?? string.Empty,
                JobTitle = contact.Title,
                Email = contact.Email,
                Phone = contact.Phone,
                MobilePhone = contact.MobilePhone,
                ContactType = contactType,
                UserId = userId,
                RemoteAccountId = remoteAccountId,
                RemoteId = contact.RemoteId ?? string.Empty,
                AddressInformation = ToDataModel(contact.AddressInformation)
            };

            CYVITIX.Hubspot.Contract.Models.Contacts.UpdateContactResponse response = await contactService.UpdateContactAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            // The reply is not read for an id; the result echoes contact.RemoteId, which may be
            // null.
            return HandleResponse(response, _ => contact.RemoteId);
        }

        /// <summary>
        /// Adds a note to a HubSpot contact or lead. The contact type tells the remote side which
        /// kind of record RemoteContactId names.
        /// </summary>
        private async Task<ActionCrmResponse> UpsertHubSpotContactNoteAsync(string tenantCode, string userId, Contact contact, Note note, CancellationToken cancellationToken)
        {
            // Get contact service
            CYVITIX.Hubspot.Contract.Services.IContactService? contactService = await _hubspotContactService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (contactService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_hubspotContactService.ServiceName} is not avaliable"),
                };
            }

            HubspotContactType contactType = contact.ContactType switch
            {
                ContactType.Lead => HubspotContactType.Lead,
                ContactType.Contact => HubspotContactType.Contact,
                _ => HubspotContactType.Lead
            };

            // The body is MarkdownText unless that is null or empty, in which case PlainText is
            // used. For example, MarkdownText "" and PlainText "Call back" sends "Call back".
            CYVITIX.Hubspot.Contract.Models.Contacts.UpsertNoteToContactRequest request = new CYVITIX.Hubspot.Contract.Models.Contacts.UpsertNoteToContactRequest
            {
                Title = note.Title,
                Body = string.IsNullOrEmpty(note.MarkdownText) ? note.PlainText : note.MarkdownText,
                ContactType = contactType,
                RemoteContactId = contact.RemoteId ?? string.Empty
            };

            CYVITIX.Hubspot.Contract.Models.Contacts.UpsertNoteToContactResponse response = await contactService.UpsertNoteToContactAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            return HandleResponse(response, _ => contact.RemoteId);
        }

        /// <summary>
        /// Deletes a HubSpot contact or lead after mapping the program's type with the same Lead
        /// fallback as above.
        /// </summary>
        private async Task<ActionCrmResponse> DeleteHubSpotContactAsync(string tenantCode, string? remoteId, ContactType contactType, CancellationToken cancellationToken)
        {
            // Get contact service
            CYVITIX.Hubspot.Contract.Services.IContactService? contactService = await _hubspotContactService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (contactService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_hubspotContactService.ServiceName} is not avaliable"),
                };
            }

            HubspotContactType hubSpotContactType = contactType switch
            {
                ContactType.Lead => HubspotContactType.Lead,
                ContactType.Contact => HubspotContactType.Contact,
                _ => HubspotContactType.Lead
            };

            // The ! only silences the nullable warning. A null remoteId goes into the request as
            // null.
            CYVITIX.Hubspot.Contract.Models.Contacts.DeleteContactRequest request = new(remoteId!, hubSpotContactType);
            CYVITIX.Hubspot.Contract.Models.Contacts.DeleteContactResponse response = await contactService.DeleteContactAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            return HandleResponse(response, _ => remoteId);
        }

        /// <summary>
        /// Creates a HubSpot company from the account's name, website, phone, industry and address.
        /// The new id comes from the reply.
        /// </summary>
        private async Task<ActionCrmResponse> CreateHubspotAccountAsync(string tenantCode, string? userId, CRMAccountData account, CancellationToken cancellationToken)
        {
            // Get account service
            CYVITIX.Hubspot.Contract.Services.IAccountService? accountService = await _hubspotAccountService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            // The account wrapper is checked here, but the message text names the contact
            // wrapper's ServiceName.
            if (accountService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_hubspotContactService.ServiceName} is not avaliable"),
                };
            }

            // Unlike the Salesforce version, no custom fields or package-install flag are sent.
            CYVITIX.Hubspot.Contract.Models.Accounts.CreateAccountRequest request = new CYVITIX.Hubspot.Contract.Models.Accounts.CreateAccountRequest
            {
                Name = account.Name,
                Website = account.Website,
                Phone = account.Phone,
                Industry = account.Industry,
                UserId = userId,
                AddressInformation = ToDataModel(account.AddressInformation)
            };

            CYVITIX.Hubspot.Contract.Models.Accounts.CreateAccountResponse response = await accountService.CreateAccountAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            return HandleResponse(response, r => r.RemoteId);
        }

        /// <summary>
        /// Updates the HubSpot account named by remoteAccountId with the same fields as the create
        /// request.
        /// </summary>
        private async Task<ActionCrmResponse> UpdateHubspotAccountAsync(string tenantCode, string? userId, string remoteAccountId, CRMAccountData account, CancellationToken cancellationToken)
        {
            // Get account service
            CYVITIX.Hubspot.Contract.Services.IAccountService? accountService = await _hubspotAccountService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (accountService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_hubspotContactService.ServiceName} is not avaliable"),
                };
            }

            CYVITIX.Hubspot.Contract.Models.Accounts.UpdateAccountRequest request = new CYVITIX.Hubspot.Contract.Models.Accounts.UpdateAccountRequest
            {
                RemoteId = remoteAccountId,
                Name = account.Name,
                Website = account.Website,
                Phone = account.Phone,
                Industry = account.Industry,
                UserId = userId,
                AddressInformation = ToDataModel(account.AddressInformation)
            };

            CYVITIX.Hubspot.Contract.Models.Accounts.UpdateAccountResponse response = await accountService.UpdateAccountAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            // The result echoes the caller's remoteAccountId.
            return HandleResponse(response, _ => remoteAccountId);
        }

        /// <summary>
        /// Deletes a HubSpot account. Only the remote id goes into the request; userId is not sent.
        /// </summary>
        private async Task<ActionCrmResponse> DeleteHubspotAccountAsync(string tenantCode, string? userId, string remoteAccountId, CancellationToken cancellationToken)
        {
            // Get account service
            CYVITIX.Hubspot.Contract.Services.IAccountService? accountService = await _hubspotAccountService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (accountService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_hubspotContactService.ServiceName} is not avaliable"),
                };
            }

            CYVITIX.Hubspot.Contract.Models.Accounts.DeleteAccountRequest request = new CYVITIX.Hubspot.Contract.Models.Accounts.DeleteAccountRequest(remoteAccountId);
            CYVITIX.Hubspot.Contract.Models.Accounts.DeleteAccountResponse response = await accountService.DeleteAccountAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            return HandleResponse(response, _ => remoteAccountId);
        }

        /// <summary>
        /// Fetches one HubSpot account and maps it into the program's CRMAccountData with
        /// ToCrmModel.
        /// </summary>
        private async Task<ObjectCrmResponse<CRMAccountData>> GetHubspotAccountAsync(string? tenantCode, string? userId, string remoteAccountId, CancellationToken cancellationToken)
        {
            // Get account service
            CYVITIX.Hubspot.Contract.Services.IAccountService? accountService = await _hubspotAccountService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (accountService is null)
            {
                return new ObjectCrmResponse<CRMAccountData>
                {
                    Exception = new Exception($"A suitable service provider for {_hubspotContactService.ServiceName} is not avaliable"),
                };
            }

            CYVITIX.Hubspot.Contract.Models.Accounts.GetAccountRequest request = new CYVITIX.Hubspot.Contract.Models.Accounts.GetAccountRequest(remoteAccountId);
            // tenantCode! turns the nullable parameter into the header value unchanged.
            CYVITIX.Hubspot.Contract.Models.Accounts.GetAccountResponse response = await accountService.GetAccountAsync(request, ConfigureCallContext(tenantCode!, cancellationToken)).ConfigureAwait(false);
            // Error replies are turned into an Exception the same way HandleResponse does it, but
            // into the object response type.
            if (response.Error is not null)
            {
                return new ObjectCrmResponse<CRMAccountData>
                {
                    Exception = new Exception($"{response.Error.Title}: {response.Error.Details}")
                };
            }

            // If the reply has no Data, the result's Data is null and Exception is not set, so
            // callers must treat both as empty.
            return new ObjectCrmResponse<CRMAccountData>
            {
                Data = response.Data?.ToCrmModel()
            };
        }

        /// <summary>
        /// Lists one page of HubSpot accounts. The paged request goes into the contract request's
        /// constructor.
        /// </summary>
        private async Task<PagedCrmResponse<CRMAccountData>> ListHubspotAccountsAsync(string tenantCode, string? userId, GrpcPagedRequest pagedData, CancellationToken cancellationToken)
        {
            CYVITIX.Hubspot.Contract.Services.IAccountService? accountService = await _hubspotAccountService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (accountService is null)
            {
                return new PagedCrmResponse<CRMAccountData>
                {
                    Exception = new Exception($"A suitable service provider for {_hubspotContactService.ServiceName} is not avaliable"),
                };
            }

            CYVITIX.Hubspot.Contract.Models.Accounts.ListAccountsRequest request = new CYVITIX.Hubspot.Contract.Models.Accounts.ListAccountsRequest(pagedData);
            CYVITIX.Hubspot.Contract.Models.Accounts.ListAccountsResponse response = await accountService.ListAccountsAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            if (response.Error is not null)
            {
                return new PagedCrmResponse<CRMAccountData>
                {
                    Exception = new Exception($"{response.Error.Title}: {response.Error.Details}")
                };
            }

            // Each returned account is mapped with ToCrmModel in order. The remote pagination
            // object is copied across as is.
            return new PagedCrmResponse<CRMAccountData>
            {
                Data = response.Data.Select(x => x.ToCrmModel()).ToArray(),
                PaginationData = response.Pagination
            };
        }

        /// <summary>
        /// Creates a HubSpot ticket-style case owned by the user's provider id and linked to either
        /// an account or a contact.
        /// </summary>
        private async Task<ActionCrmResponse> CreateHubSpotCaseAsync(string tenantCode, User user, Case caseDocument, bool isLinkToAccount, string? remoteContactId, string? remoteAccountId, CancellationToken cancellationToken)
        {
            // A null case returns an error response before the object service is resolved.
            if (caseDocument is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception("caseDocument is null")
                };
            }

            CYVITIX.Hubspot.Contract.Services.IObjectService? objectService = await _hubspotObjectService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (objectService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_hubspotObjectService.ServiceName} is not avaliable"),
                };
            }

            // Status is always New for a case created here. RemoteOwnerId is null when the user
            // has no AuthInfo.
            CYVITIX.Hubspot.Contract.Models.Objects.CreateCaseRequest request = new CYVITIX.Hubspot.Contract.Models.Objects.CreateCaseRequest
            {
                Status = CYVITIX.Hubspot.Contract.Enums.CaseStatus.New,
                Description = caseDocument.Description,
                Subject = caseDocument.Subject,
                LinkToAccount = isLinkToAccount,
                RemoteOwnerId = user.AuthInfo?.ProviderUserId
            };

            // Only one link target is set. With isLinkToAccount true and ids "c1"/"a1", only "a1"
            // is sent and "c1" is dropped.
            if (isLinkToAccount)
            {
                request.RemoteAccountId = remoteAccountId;
            }
            else
            {
                request.RemoteContactId = remoteContactId;
            }

            CYVITIX.Hubspot.Contract.Models.Objects.CreateCaseResponse response = await objectService.CreateCaseAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            // The lambda reads RemoteId from the captured response, which is the same object
            // HandleResponse receives.
            return HandleResponse(response, _ => response.RemoteId);
        }

        /// <summary>
        /// Creates a HubSpot deal linked to the given contact and, when supplied, an account.
        /// </summary>
        private async Task<ActionCrmResponse> CreateHubSpotOpportunityAsync(string tenantCode, User user, Opportunity opportunity, string remoteContactId, string? remoteAccountId, CancellationToken cancellationToken)
        {
            if (opportunity is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception("opportunity is null")
                };
            }

            CYVITIX.Hubspot.Contract.Services.IObjectService? objectService = await _hubspotObjectService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (objectService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_hubspotObjectService.ServiceName} is not avaliable"),
                };
            }

            CYVITIX.Hubspot.Contract.Models.Objects.CreateOpportunityRequest request = new CYVITIX.Hubspot.Contract.Models.Objects.CreateOpportunityRequest
            {
                Name = opportunity.Name,
                Description = opportunity.Description,
                Amount = Convert.ToDouble(opportunity.Amount),
                CloseDate = opportunity.CloseDate.GetValueOrDefault(),
                RemoteAccountId = remoteAccountId,
                RemoteContactId = remoteContactId,
                RemoteOwnerId = user.AuthInfo?.ProviderUserId
            };

            CYVITIX.Hubspot.Contract.Models.Objects.CreateOpportunityResponse response = await objectService.CreateOpportunityAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            return HandleResponse(response, _ => response.RemoteId);
        }

        /// <summary>
        /// Logs a phone call as a HubSpot activity. Status and disposition come from the call
        /// record, and the campaign name is added when a campaign is given.
        /// </summary>
        private async Task<ActionCrmResponse> CreateHubSpotCallActivityAsync(
            string tenantCode,
            User user,
            Campaign? campaign,
            CallRecordData callRecord,
            CancellationToken cancellationToken)
        {
            CYVITIX.Hubspot.Contract.Services.IActivityService? activityService = await _hubspotActivityService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (activityService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_hubspotActivityService.ServiceName} is not avaliable"),
                };
            }

            // The same converted status is used for both Status and CallDisposition in the create
            // request below.
            CYVITIX.Hubspot.Contract.Enums.ActivityStatus activityStatus = callRecord.Status.ToHubspotActivityEnum();

            // IncomingCall maps to Inbound and OutgoingCall to Outbound. Any other direction falls
            // back to Inbound.
            CYVITIX.Hubspot.Contract.Enums.CallType? callType = callRecord.CallDirection switch
            {
                CallDirection.IncomingCall => CYVITIX.Hubspot.Contract.Enums.CallType.Inbound,
                CallDirection.OutgoingCall => CYVITIX.Hubspot.Contract.Enums.CallType.Outbound,
                _ => CYVITIX.Hubspot.Contract.Enums.CallType.Inbound
            };

            // CampaignName is null when campaign is null. Duration, cost and contact id are copied
            // from the call record unchanged.
            CYVITIX.Hubspot.Contract.Models.Activities.CreateCallActivityRequest request = new()
            {
                Subject = callRecord.Subject,
                Description = callRecord.Description,
                ActivityDate = callRecord.ActivityDate,
                CallDurationInSeconds = callRecord.CallDurationInSeconds,
                RemoteContactId = callRecord.RemoteContactId,
                RemoteOwnerId = user.AuthInfo?.ProviderUserId,
                Status = activityStatus,
                CallDisposition = activityStatus,
                CallType = callType,
                CampaignName = campaign?.Name,
                CallCost = callRecord.CallCost
            };

            CYVITIX.Hubspot.Contract.Models.Activities.CreateCallActivityResponse response = await activityService.CreateCallActivityAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            return HandleResponse(response, r => r.RemoteId);
        }

        /// <summary>
        /// Updates an existing HubSpot call activity named by remoteActivityId, using the same
        /// mapping as the create routine.
        /// </summary>
        private async Task<ActionCrmResponse> UpdateHubspotCallActivityAsync(
            string tenantCode,
            string remoteActivityId,
            User user,
            Campaign? campaign,
            CallRecordData callRecord,
            CancellationToken cancellationToken)
        {
            CYVITIX.Hubspot.Contract.Services.IActivityService? activityService = await _hubspotActivityService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (activityService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_hubspotActivityService.ServiceName} is not avaliable"),
                };
            }

            CYVITIX.Hubspot.Contract.Enums.ActivityStatus activityStatus = callRecord.Status.ToHubspotActivityEnum();

            CYVITIX.Hubspot.Contract.Enums.CallType? callType = callRecord.CallDirection switch
            {
                CallDirection.IncomingCall => CYVITIX.Hubspot.Contract.Enums.CallType.Inbound,
                CallDirection.OutgoingCall => CYVITIX.Hubspot.Contract.Enums.CallType.Outbound,
                _ => CYVITIX.Hubspot.Contract.Enums.CallType.Inbound
            };

            // This request sets Status but no CallDisposition.
            CYVITIX.Hubspot.Contract.Models.Activities.UpdateCallActivityRequest request = new()
            {
                RemoteId = remoteActivityId,
                Subject = callRecord.Subject,
                Description = callRecord.Description,
                ActivityDate = callRecord.ActivityDate,
                CallDurationInSeconds = callRecord.CallDurationInSeconds,
                RemoteContactId = callRecord.RemoteContactId,
                RemoteOwnerId = user.AuthInfo?.ProviderUserId,
                Status = activityStatus,
                CallType = callType,
                CampaignName = campaign?.Name,
                CallCost = callRecord.CallCost
            };

            CYVITIX.Hubspot.Contract.Models.Activities.UpdateCallActivityResponse response = await activityService.UpdateCallActivityAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            // The result echoes remoteActivityId instead of reading an id from the reply.
            return HandleResponse(response, _ => remoteActivityId);
        }

        /// <summary>
        /// Logs an email as a HubSpot activity linked to the given contact ids.
        /// </summary>
        private async Task<ActionCrmResponse> CreateHubSpotEmailActivityAsync(string tenantCode, User user, EmailRecord email, IEnumerable<string> contactRemoteIds, CancellationToken cancellationToken)
        {
            // Get activity service
            CYVITIX.Hubspot.Contract.Services.IActivityService? activityService = await _hubspotActivityService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (activityService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_hubspotActivityService.ServiceName} is not avaliable"),
                };
            }

            // Recipient addresses are the keys of email.ToAddress (null when ToAddress is null).
            // The body goes to HtmlBody or TextBody according to BodyType, so any other body type
            // sends neither. A null attachment URL becomes an empty string.
            CYVITIX.Hubspot.Contract.Models.Activities.CreateEmailActivityRequest request = new CYVITIX.Hubspot.Contract.Models.Activities.CreateEmailActivityRequest()
            {
                FromAddress = email.FromAddress ?? string.Empty,
                FromName = user.DisplayName,
                ToAddress = email.ToAddress?.Keys.ToArray(),
                Subject = email.Subject,
                HtmlBody = email.BodyType == EmailBodyType.Html ? email.Body : null,
                TextBody = email.BodyType == EmailBodyType.Text ? email.Body : null,
                MessageDate = email.CreatedDate.GetValueOrDefault(),
                RemoteOwnerId = user.AuthInfo?.ProviderUserId,
                ToIds = contactRemoteIds.ToArray(),
                AttachmentName = email.AttachmentFileName,
                AttachmentUrl = email.AttachmentUrl ?? string.Empty
            };

            CYVITIX.Hubspot.Contract.Models.Activities.CreateEmailActivityResponse response = await activityService.CreateEmailActivityAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            return HandleResponse(response, r => r.RemoteId);
        }

        #endregion

        #region Salesforce Implementations

        /// <summary>
        /// Creates a Salesforce contact or lead. The steps are: resolve the contact service, map
        /// the type, build the request with address, consent and custom fields, and return the
        /// reply's RemoteId.
        /// </summary>
        private async Task<ActionCrmResponse> CreateSalesforceContactAsync(string tenantCode, bool isPackageInstall, string? userId, Contact contact, string? remoteAccountId, string? companyName = null,
               Dictionary<string, string>? customFields = null, CancellationToken cancellationToken = default)
        {
            IContactService? contactService = await _salesforceContactService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            // Without a provider the call fails softly with an Exception on the response, and
            // nothing is sent.
            if (contactService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceContactService.ServiceName} is not avaliable"),
                };
            }

            // The mapping of the program's contact type to the Salesforce enum is done by
            // ToSalesforceEnum.
            SalesforceContactType contactType = contact.ContactType.ToSalesforceEnum();

            // Each consent flag is true only when the stored text equals
            // GDPRStatus.Consented.ToString(), that is "Consented". Any other text, or null
            // GdprSettings, gives false. Null first or last names are sent as empty strings.
            CreateContactRequest request = new()
            {            
                Title = contact.Title,
                FirstName = contact.FirstName ?? string.Empty,
                LastName = contact.LastName ?? string.Empty,
                JobTitle = contact.JobTitle,
                Email = contact.Email,
                Phone = contact.Phone,
                MobilePhone = contact.MobilePhone,
                ContactType = contactType,
                RemoteAccountId = remoteAccountId,
                AddressInformation = contact.AddressInformation.ToSalesforceDataModel(),
                UserId = userId,
                CustomFields = customFields,
                CallConsented = contact.GdprSettings?.CallConsent == GDPRStatus.Consented.ToString(),
                EmailConsented = contact.GdprSettings?.EmailConsent == GDPRStatus.Consented.ToString(),
                Company = companyName,
                IsPackageInstall = isPackageInstall
            };

            // Only the tenant header is attached, because UserId travels in the request body.
            CreateContactResponse response = await contactService.CreateContactAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            // On success RemoteId is the id the remote service assigned to the new record.
            return HandleResponse(response, r => r.RemoteId);
        }



        /// <summary>
        /// Sends the full Salesforce contact update. UpdateContactAsync and UpdateContactTypeAsync
        /// both come here, the latter with no company name or custom fields.
        /// </summary>
        private async Task<ActionCrmResponse> UpdateSalesforceContactAsync(
    string tenantCode,
    bool isPackageInstall,
    string? userId,
    Contact contact,
    string? remoteAccountId,
    string? companyName = null,
    Dictionary<string, string>? customFields = null,
    CancellationToken cancellationToken = default)
        {
            // The service is resolved again on every call; the wrapper decides whether an instance
            // is available right now.
            var contactService = await _salesforceContactService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (contactService is null)
                return new ActionCrmResponse { Exception = new Exception($"A suitable service provider for {_salesforceContactService.ServiceName} is not avaliable") };

            // The same type mapping as the create path, so both paths agree on lead versus
            // contact.
            var salesforceContactType = contact.ContactType.ToSalesforceEnum();

            // Identical in content to the create request plus RemoteId. A null contact.RemoteId is
            // sent as an empty string, and consent flags follow the same "Consented" text test.
            UpdateContactRequest request = new()
            {
                Title = contact.Title,
                FirstName = contact.FirstName ?? string.Empty,
                LastName = contact.LastName ?? string.Empty,
                JobTitle = contact.JobTitle,
                Email = contact.Email,
                Phone = contact.Phone,
                MobilePhone = contact.MobilePhone,
                ContactType = salesforceContactType,
                RemoteAccountId = remoteAccountId,
                RemoteId = contact.RemoteId ?? string.Empty,
                AddressInformation = contact.AddressInformation.ToSalesforceDataModel(),
                UserId = userId,
                CallConsented = contact.GdprSettings?.CallConsent == GDPRStatus.Consented.ToString(),
                EmailConsented = contact.GdprSettings?.EmailConsent == GDPRStatus.Consented.ToString(),
                Company = companyName,
                CustomFields = customFields,
                IsPackageInstall = isPackageInstall
            };

            UpdateContactResponse response = await contactService.UpdateContactAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            // The result echoes contact.RemoteId as passed in.
            return HandleResponse(response, _ => contact.RemoteId);
        }

        /// <summary>
        /// Adds or replaces a note on a Salesforce contact or lead identified by contact.RemoteId.
        /// </summary>
        private async Task<ActionCrmResponse> UpsertSalesforceContactNoteAsync(string tenantCode, string? userId, Contact contact, Note note, CancellationToken cancellationToken)
        {
            // Get contact service
            IContactService? contactService = await _salesforceContactService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (contactService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceContactService.ServiceName} is not avaliable"),
                };
            }

            SalesforceContactType contactType = contact.ContactType.ToSalesforceEnum();

            // The body is MarkdownText unless that is null or empty, in which case PlainText is
            // used. UserId is included, unlike the HubSpot note request.
            UpsertNoteToContactRequest request = new UpsertNoteToContactRequest
            {
                Title = note.Title,
                Body = string.IsNullOrEmpty(note.MarkdownText) ? note.PlainText : note.MarkdownText,
                ContactType = contactType,
                RemoteContactId = contact.RemoteId ?? string.Empty,
                UserId = userId
            };

            UpsertNoteToContactResponse response = await contactService.UpsertNoteToContactAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            return HandleResponse(response, _ => contact.RemoteId);
        }

        /// <summary>
        /// Sends only consent changes for one Salesforce record. Here the flags come straight from
        /// GDPRSettingsData as booleans instead of being derived from stored consent text.
        /// </summary>
        private async Task<ActionCrmResponse> UpdateSalesforceGDPRSettingsAsync(string tenantCode,
             bool isPackageInstall, string userId,
            string remoteContactId,
            ContactType contactType,
            GDPRSettingsData gdprSettings,
            CancellationToken cancellationToken = default)
        {
            // Get contact service
            IContactService? contactService = await _salesforceContactService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (contactService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceContactService.ServiceName} is not avaliable"),
                };
            }

            // The type is needed so the remote side knows whether remoteContactId names a lead or
            // a contact.
            SalesforceContactType salesforceContactType = contactType.ToSalesforceEnum();

            // CallConsented and EmailConsented are copied as given, so false revokes consent
            // rather than leaving it unchanged.
            UpdateGDPRSettingsContactRequest request = new()
            {
                RemoteContactId = remoteContactId,
                UserId = userId,
                CallConsented = gdprSettings.CallConsented,
                EmailConsented = gdprSettings.EmailConsented,
                ContactType = salesforceContactType,
                IsPackageInstall = isPackageInstall
            };

            UpdateGDPRSettingsContactResponse response = await contactService.UpdateGDPRSettingsContactAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            // The result echoes remoteContactId.
            return HandleResponse(response, _ => remoteContactId);
        }

        /// <summary>
        /// Deletes a Salesforce contact or lead. The user id goes in the request body.
        /// </summary>
        private async Task<ActionCrmResponse> DeleteSalesforceContactAsync(string tenantCode, string? userId, string? remoteId, ContactType contactType, CancellationToken cancellationToken)
        {
            // Get contact service
            IContactService? contactService = await _salesforceContactService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (contactService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceContactService.ServiceName} is not avaliable"),
                };
            }

            SalesforceContactType salesforceContactType = contactType.ToSalesforceEnum();

            // remoteId! only silences the warning, so a null id is sent as null.
            DeleteContactRequest request = new(remoteId!, salesforceContactType)
            {
                UserId = userId
            };
            DeleteContactResponse response = await contactService.DeleteContactAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            return HandleResponse(response, _ => remoteId);
        }

        /// <summary>
        /// Creates a Salesforce account with custom fields. The new id comes from the reply's
        /// RemoteId.
        /// </summary>
        private async Task<ActionCrmResponse> CreateSalesforceAccountAsync(string tenantCode,
            bool isPackageInstall, string? userId, CRMAccountData account, Dictionary<string, string> customFields, CancellationToken cancellationToken)
        {
            // Get account service
            IAccountService? accountService = await _salesforceAccountService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (accountService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceAccountService.ServiceName} is not avaliable"),
                };
            }

            // The account address is converted with ToSalesforceDataModel; every other value is
            // copied from the account data or the arguments.
            CreateAccountRequest request = new CreateAccountRequest
            {
                Name = account.Name,
                Website = account.Website,
                Phone = account.Phone,
                Industry = account.Industry,
                AddressInformation = account.AddressInformation.ToSalesforceDataModel(),
                UserId = userId,
                IsPackageInstall = isPackageInstall,
                CustomFields = customFields
            };

            // On success the result carries the reply's RemoteId.
            CreateAccountResponse response = await accountService.CreateAccountAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            return HandleResponse(response, r => r.RemoteId);
        }

        /// <summary>
        /// Updates the Salesforce account named by remoteAccountId. The update call takes the same
        /// request type as create, with RemoteId filled in.
        /// </summary>
        private async Task<ActionCrmResponse> UpdateSalesforceAccountAsync(string tenantCode,
             bool isPackageInstall, string? userId, string remoteAccountId, CRMAccountData account, Dictionary<string, string> customFields, CancellationToken cancellationToken)
        {
            // Get account service
            IAccountService? accountService = await _salesforceAccountService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (accountService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceAccountService.ServiceName} is not avaliable"),
                };
            }

            // RemoteId here names the record to change. The other values are mapped as in
            // CreateSalesforceAccountAsync, and customFields may be null when it came from
            // UpdateAccountAsync.
            CreateAccountRequest request = new CreateAccountRequest
            {
                RemoteId = remoteAccountId,
                Name = account.Name,
                Website = account.Website,
                Phone = account.Phone,
                Industry = account.Industry,
                AddressInformation = account.AddressInformation.ToSalesforceDataModel(),
                UserId = userId,
                IsPackageInstall = isPackageInstall,
                CustomFields = customFields,
            };

            // The reply type is also the create reply type, but its id is not used.
            CreateAccountResponse response = await accountService.UpdateAccountAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            // The result echoes remoteAccountId.
            return HandleResponse(response, _ => remoteAccountId);
        }

        /// <summary>
        /// Deletes a Salesforce account. The user id is sent inside the request.
        /// </summary>
        private async Task<ActionCrmResponse> DeleteSalesforceAccountAsync(string tenantCode, string? userId, string remoteAccountId, CancellationToken cancellationToken)
        {
            // Get account service
            IAccountService? accountService = await _salesforceAccountService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (accountService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceAccountService.ServiceName} is not avaliable"),
                };
            }

            // The remote id goes through the constructor and UserId through the initializer.
            DeleteAccountRequest request = new DeleteAccountRequest(remoteAccountId)
            {
                UserId = userId
            };
            DeleteAccountResponse response = await accountService.DeleteAccountAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            return HandleResponse(response, _ => remoteAccountId);
        }

        /// <summary>
        /// Fetches one Salesforce account and converts it with ToCrmModel into CRMAccountData.
        /// </summary>
        private async Task<ObjectCrmResponse<CRMAccountData>> GetSalesforceAccountAsync(string? tenantCode, string? userId, string remoteAccountId, CancellationToken cancellationToken)
        {
            // Get account service
            IAccountService? accountService = await _salesforceAccountService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (accountService is null)
            {
                return new ObjectCrmResponse<CRMAccountData>
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceAccountService.ServiceName} is not avaliable"),
                };
            }

            GetAccountRequest request = new GetAccountRequest(remoteAccountId)
            {
                UserId = userId
            };
            // tenantCode! forwards a possibly null tenant unchanged into the header.
            GetAccountResponse response = await accountService.GetAccountAsync(request, ConfigureCallContext(tenantCode!, cancellationToken)).ConfigureAwait(false);
            // An error reply becomes an Exception with the message "Title: Details", and Data
            // stays unset.
            if (response.Error is not null)
            {
                return new ObjectCrmResponse<CRMAccountData>
                {
                    Exception = new Exception($"{response.Error.Title}: {response.Error.Details}")
                };
            }

            // A reply without Data yields a response with neither Data nor Exception.
            return new ObjectCrmResponse<CRMAccountData>
            {
                Data = response.Data?.ToCrmModel()
            };
        }

        /// <summary>
        /// Lists one page of Salesforce accounts for the given user.
        /// </summary>
        private async Task<PagedCrmResponse<CRMAccountData>> ListSalesforceAccountsAsync(string tenantCode, string? userId, GrpcPagedRequest pagedData, CancellationToken cancellationToken)
        {
            IAccountService? accountService = await _salesforceAccountService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (accountService is null)
            {
                return new PagedCrmResponse<CRMAccountData>
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceContactService.ServiceName} is not avaliable"),
                };
            }

            // The caller's paging request is wrapped unchanged, and the user id is added.
            ListAccountsRequest request = new ListAccountsRequest(pagedData)
            {
                UserId = userId
            };
            ListAccountsResponse response = await accountService.ListAccountsAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            if (response.Error is not null)
            {
                return new PagedCrmResponse<CRMAccountData>
                {
                    Exception = new Exception($"{response.Error.Title}: {response.Error.Details}")
                };
            }

            // Accounts are mapped one by one with ToCrmModel. The remote pagination is copied so
            // the caller can request the next page.
            return new PagedCrmResponse<CRMAccountData>
            {
                Data = response.Data.Select(x => x.ToCrmModel()).ToArray(),
                PaginationData = response.Pagination
            };
        }

        /// <summary>
        /// Creates a Salesforce case owned by the user's provider id and linked to either an
        /// account or a contact, with optional custom fields.
        /// </summary>
        private async Task<ActionCrmResponse> CreateSalesforceCaseAsync(string tenantCode,
            bool isPackageInstall,
            User user,
            Case caseDocument,
            bool isLinkToAccount,
            string? remoteContactId,
            string? remoteAccountId,
            Dictionary<string, string>? customFields,
            CancellationToken cancellationToken)
        {
            // A null case returns an error response before the object service is resolved.
            if (caseDocument is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception("caseDocument is null")
                };
            }

            IObjectService? objectService = await _salesforceObjectService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (objectService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceObjectService.ServiceName} is not avaliable"),
                };
            }

            // UserId is the program's own user id, while RemoteOwnerId is the provider-side id
            // from AuthInfo and is null when AuthInfo is missing.
            CreateCaseRequest request = new CreateCaseRequest
            {
                Description = caseDocument.Description,
                Subject = caseDocument.Subject,
                LinkToAccount = isLinkToAccount,
                RemoteOwnerId = user.AuthInfo?.ProviderUserId,
                UserId = user.Id,
                CustomFields = customFields,
                IsPackageInstall = isPackageInstall
            };

            // Only one link target is filled in. For example, isLinkToAccount false with ids "c1"
            // and "a1" sends only "c1".
            if (isLinkToAccount)
            {
                request.RemoteAccountId = remoteAccountId;
            }
            else
            {
                request.RemoteContactId = remoteContactId;
            }

            CreateCaseResponse response = await objectService.CreateCaseAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            // The lambda reads RemoteId from the captured reply, the same object HandleResponse
            // checks for errors.
            return HandleResponse(response, _ => response.RemoteId);
        }

        /// <summary>
        /// Creates a Salesforce opportunity linked to a contact and, when given, an account.
        /// </summary>
        private async Task<ActionCrmResponse> CreateSalesforceOpportunityAsync(string tenantCode,
             bool isPackageInstall,
             User user,
            Opportunity opportunity,
             string remoteContactId,
             string? remoteAccountId,
             Dictionary<string, string>? customFields,
            CancellationToken cancellationToken)
        {
            // A null opportunity returns an error response before any service is resolved.
            if (opportunity is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception("opportunity is null")
                };
            }

            IObjectService? objectService = await _salesforceObjectService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (objectService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceObjectService.ServiceName} is not avaliable"),
                };
            }

            CreateOpportunityRequest request = new CreateOpportunityRequest
            {
                OpportunityId = opportunity.RemoteId,
                Name = opportunity.Name,
                Description = opportunity.Description,
                Amount = Convert.ToDouble(opportunity.Amount),
                CloseDate = opportunity.CloseDate.GetValueOrDefault(),
                RemoteAccountId = remoteAccountId,
                RemoteContactId = remoteContactId,
                RemoteOwnerId = user.AuthInfo?.ProviderUserId,
                UserId = user.Id,
                CustomFields = customFields,
                IsPackageInstall = isPackageInstall
            };

            CreateOpportunityResponse response = await objectService.CreateOpportunityAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            // On success the result carries the id from the reply.
            return HandleResponse(response, _ => response.RemoteId);
        }

        /// <summary>
        /// Logs an email as a Salesforce activity linked to the given contact ids.
        /// </summary>
        private async Task<ActionCrmResponse> CreateSalesforceEmailActivityAsync(string tenantCode, User user, EmailRecord email, IEnumerable<string> contactRemoteIds, CancellationToken cancellationToken)
        {
            // Get activity service
            IActivityService? activityService = await _salesforceActivityService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (activityService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceActivityService.ServiceName} is not avaliable"),
                };
            }

            // The body goes to HtmlBody or TextBody according to BodyType. Recipient addresses are
            // not sent, only the contact ids, and AttachmentUrl is passed through even when null.
            CreateEmailActivityRequest request = new CreateEmailActivityRequest()
            {
                FromAddress = email.FromAddress ?? string.Empty,
                FromName = user.DisplayName,
                Subject = email.Subject,
                HtmlBody = email.BodyType == EmailBodyType.Html ? email.Body : null,
                TextBody = email.BodyType == EmailBodyType.Text ? email.Body : null,
                MessageDate = email.CreatedDate.GetValueOrDefault(),
                RemoteOwnerId = user.AuthInfo?.ProviderUserId,
                RemoteToContactIds = contactRemoteIds.ToArray(),
                UserId = user.Id,
                AttachmentName = email.AttachmentFileName,
                AttachmentUrl = email.AttachmentUrl
            };

            CreateEmailActivityResponse response = await activityService.CreateEmailActivityAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            // On success the result carries the new activity's id from the reply.
            return HandleResponse(response, r => r.RemoteId);
        }

        /// <summary>
        /// Searches the campaigns the user may pick from, one page at a time.
        /// </summary>
        private async Task<PagedCrmResponse<CampaignData>> GetSalesforceCandidateCampaignsAsync(string tenantCode,
            string? userId,
            GrpcPagedRequest pagedRequest,
            string? searchTerm,
            CancellationToken cancellationToken)
        {
            ICampaignService? campaignService = await _salesforceCampaignService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (campaignService is null)
            {
                return new PagedCrmResponse<CampaignData>
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceCampaignService.ServiceName} is not avaliable"),
                };
            }

            // The caller's paging request goes into the constructor. The search term is sent as
            // given, null included.
            GetCandidateCampaignsRequest request = new GetCandidateCampaignsRequest(pagedRequest)
            {
                UserId = userId,
                SeachTerm = searchTerm
            };

            GetCandidateCampaignsResponse response = await campaignService.GetCandidateCampaignsAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            if (response.Error is not null)
            {
                return new PagedCrmResponse<CampaignData>
                {
                    Exception = new Exception($"{response.Error.Title}: {response.Error.Details}")
                };
            }

            // Each campaign is mapped with ToCrmModel and keeps the order of the reply.
            CampaignData[] crmCampaigns = response.Data.Select(x => x.ToCrmModel()).ToArray();
            return new PagedCrmResponse<CampaignData>
            {
                PaginationData = response.Pagination,
                Data = crmCampaigns
            };
        }

        /// <summary>
        /// Lists document metadata for one campaign. This result is a plain list with no
        /// pagination.
        /// </summary>
        private async Task<ListCrmResponse<CampaignDocumentMetadata>> GetSalesforceCampaignDocumentMetadataAsync(string tenantCode, string? userId, string remoteCampaignId, CancellationToken cancellationToken)
        {
            ICampaignService? campaignService = await _salesforceCampaignService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (campaignService is null)
            {
                return new ListCrmResponse<CampaignDocumentMetadata>
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceCampaignService.ServiceName} is not avaliable"),
                };
            }

            GetCampaignDocumentsMetadataRequest request = new GetCampaignDocumentsMetadataRequest
            {
                UserId = userId,
                RemoteCampaignId = remoteCampaignId
            };

            GetCampaignDocumentsMetadataResponse response = await campaignService.GetCampaignDocumentsMetadataAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            if (response.Error is not null)
            {
                return new ListCrmResponse<CampaignDocumentMetadata>
                {
                    Exception = new Exception($"{response.Error.Title}: {response.Error.Details}")
                };
            }

            // Each document entry is converted with ToCrmModel; the result has no paging data.
            CampaignDocumentMetadata[] crmDocuments = response.Data.Select(x => x.ToCrmModel()).ToArray();
            return new ListCrmResponse<CampaignDocumentMetadata>
            {
                Data = crmDocuments
            };
        }

        /// <summary>
        /// Downloads a campaign document's content as a byte array.
        /// </summary>
        private async Task<ObjectCrmResponse<byte[]>> GetSalesforceCampaignDocumentContentAsync(string tenantCode, string? userId, string remoteDocumentId, CancellationToken cancellationToken)
        {
            ICampaignService? campaignService = await _salesforceCampaignService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (campaignService is null)
            {
                return new ObjectCrmResponse<byte[]>
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceCampaignService.ServiceName} is not avaliable"),
                };
            }

            GetCampaignDocumentContentRequest request = new GetCampaignDocumentContentRequest
            {
                UserId = userId,
                RemoteDocumentId = remoteDocumentId
            };

            GetCampaignDocumentContentResponse response = await campaignService.GetCampaignDocumentContentAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            if (response.Error is not null)
            {
                return new ObjectCrmResponse<byte[]>
                {
                    Exception = new Exception($"{response.Error.Title}: {response.Error.Details}")
                };
            }

            // The bytes are passed through unchanged. A reply without Data gives a null array and
            // no Exception.
            return new ObjectCrmResponse<byte[]>
            {
                Data = response.Data
            };
        }

        /// <summary>
        /// Returns one page of the member ids of a campaign.
        /// </summary>
        private async Task<PagedCrmResponse<string>> GetSalesforceCampaignMembersAsync(string tenantCode,
            string? userId,
            GrpcPagedRequest pagedRequest,
            string remoteCampaignId,
            CancellationToken cancellationToken)
        {
            ICampaignService? campaignService = await _salesforceCampaignService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (campaignService is null)
            {
                return new PagedCrmResponse<string>
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceCampaignService.ServiceName} is not avaliable"),
                };
            }

            GetCampaignMembersRequest request = new GetCampaignMembersRequest(pagedRequest)
            {
                RemoteCampaignId = remoteCampaignId,
                UserId = userId
            };

            GetCampaignMembersResponse response = await campaignService.GetCampaignMembersAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            if (response.Error is not null)
            {
                return new PagedCrmResponse<string>
                {
                    Exception = new Exception($"{response.Error.Title}: {response.Error.Details}")
                };
            }

            // Member ids are returned exactly as received, together with the remote pagination.
            return new PagedCrmResponse<string>
            {
                PaginationData = response.Pagination,
                Data = response.Data
            };
        }

        /// <summary>
        /// Fetches the definition of one custom property on a Salesforce object type.
        /// </summary>
        private async Task<ObjectCrmResponse<CRMCustomField>> GetSalesforceCustomFieldMetadataAsync(string tenantCode,
            string? userId,
            CRMObjectType objectType, string remotePropertyName, CancellationToken cancellationToken)
        {
            ICustomFieldService? customFieldService = await _salesforceCustomFieldService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (customFieldService is null)
            {
                return new ObjectCrmResponse<CRMCustomField>
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceCampaignService.ServiceName} is not avaliable"),
                };
            }

            // The program's CRMObjectType is mapped with ToSalesforceEnum so the remote side knows
            // which object the property belongs to.
            GetCustomFieldMetadataRequest request = new GetCustomFieldMetadataRequest
            {
                UserId = userId,
                RemotePropertyName = remotePropertyName,
                ObjectType = objectType.ToSalesforceEnum()
            };

            GetCustomFieldMetadataResponse response = await customFieldService.GetCustomFieldMetadataAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            if (response.Error is not null)
            {
                return new ObjectCrmResponse<CRMCustomField>
                {
                    Exception = new Exception($"{response.Error.Title}: {response.Error.Details}")
                };
            }

            // Data is null when the reply has no definition, and in that case no Exception is set.
            return new ObjectCrmResponse<CRMCustomField>
            {
                Data = response.Data?.ToCrmModel()
            };
        }

        /// <summary>
        /// Fetches one Salesforce campaign by remote id.
        /// </summary>
        private async Task<ObjectCrmResponse<CampaignData>> GetSalesforceCampaignAsync(string tenantCode, string? userId, string remoteCampaignId, CancellationToken cancellationToken)
        {
            ICampaignService? campaignService = await _salesforceCampaignService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (campaignService is null)
            {
                return new ObjectCrmResponse<CampaignData>
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceCampaignService.ServiceName} is not avaliable"),
                };
            }

            GetCampaignRequest request = new GetCampaignRequest(remoteCampaignId)
            {
                UserId = userId
            };

            GetCampaignResponse response = await campaignService.GetCampaignAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            if (response.Error is not null)
            {
                return new ObjectCrmResponse<CampaignData>
                {
                    Exception = new Exception($"{response.Error.Title}: {response.Error.Details}")
                };
            }

            // The campaign is mapped with ToCrmModel when present; otherwise Data stays null.
            return new ObjectCrmResponse<CampaignData>
            {
                Data = response.Data?.ToCrmModel()
            };
        }

        /// <summary>
        /// Reads the custom field values of one remote record of the given object type.
        /// </summary>
        private async Task<ObjectCrmResponse<Dictionary<string, string>>> GetSalesforceCustomFieldDataAsync(string tenantCode,
            string? userId,
            CRMObjectType objectType, string remoteObjectId, CancellationToken cancellationToken)
        {
            ICustomFieldService? customFieldService = await _salesforceCustomFieldService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (customFieldService is null)
            {
                return new ObjectCrmResponse<Dictionary<string, string>>
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceCampaignService.ServiceName} is not avaliable"),
                };
            }

            GetCustomFieldDataRequest request = new GetCustomFieldDataRequest
            {
                ObjectType = objectType.ToSalesforceEnum(),
                RemoteObjectId = remoteObjectId,
                UserId = userId
            };

            GetCustomFieldDataResponse response = await customFieldService.GetCustomFieldDataAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            if (response.Error is not null)
            {
                return new ObjectCrmResponse<Dictionary<string, string>>
                {
                    Exception = new Exception($"{response.Error.Title}: {response.Error.Details}")
                };
            }

            // The dictionary from the reply is returned without transformation.
            return new ObjectCrmResponse<Dictionary<string, string>>
            {
                Data = response.Data
            };
        }

        /// <summary>
        /// Writes custom field values to one remote record of the given object type.
        /// </summary>
        private async Task<ActionCrmResponse> UpdateSalesforceCustomFieldDataAsync(string tenantCode,
            string? userId,
            CRMObjectType objectType,
            string remoteObjectId,
            Dictionary<string, string> customFields,
            CancellationToken cancellationToken)
        {
            ICustomFieldService? customFieldService = await _salesforceCustomFieldService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (customFieldService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceCampaignService.ServiceName} is not avaliable"),
                };
            }

            // The constructor takes the record id, the mapped object type, the values and the user
            // id in that order.
            UpdateCustomFieldsRequest request = new(remoteObjectId,
                objectType.ToSalesforceEnum(),
                customFields,
                userId);

            UpdateCustomFieldsResponse response = await customFieldService.UpdateCustomFieldsAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            if (response.Error is not null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"{response.Error.Title}: {response.Error.Details}")
                };
            }

            // A successful update returns an empty response, with neither RemoteId nor Exception
            // set.
            return new ActionCrmResponse();
        }

        /// <summary>
        /// Lists custom field definitions for an object type with paging.
        /// </summary>
        private async Task<PagedCrmResponse<CRMCustomField>> GetSalesforceAllCustomFieldMetadataAsync(string tenantCode,
            string? userId,
            GrpcPagedRequest pagedData, CRMObjectType objectType, CancellationToken cancellationToken)
        {
            ICustomFieldService? customFieldService = await _salesforceCustomFieldService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (customFieldService is null)
            {
                return new PagedCrmResponse<CRMCustomField>
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceCampaignService.ServiceName} is not avaliable"),
                };
            }

            // This constructor takes the user id first, then the paging request, then the mapped
            // object type.
            GetAllCustomFieldMetadataRequest request = new(userId,
                pagedData,
                objectType.ToSalesforceEnum());

            GetAllCustomFieldMetadataResponse response = await customFieldService.GetAllCustomFieldMetadataAsync(request, ConfigureCallContext(tenantCode, cancellationToken)).ConfigureAwait(false);
            if (response.Error is not null)
            {
                return new PagedCrmResponse<CRMCustomField>
                {
                    Exception = new Exception($"{response.Error.Title}: {response.Error.Details}")
                };
            }

            // The definitions are mapped one by one with ToCrmModel; PaginationData stays at its
            // default.
            return new PagedCrmResponse<CRMCustomField>
            {
                Data = response.Data.Select(x => x.ToCrmModel()).ToArray()
            };
        }

        /// <summary>
        /// Creates a bookmark definition on the Salesforce object service from a request built by
        /// the caller. Tenant and login user are sent as call headers.
        /// </summary>
        private async Task<ActionCrmResponse> CreateSalesforceBookmarkDefinitionAsync(string tenantCode, string? userId, CreateBookmarkDefinitionRequest bookmarkDefinitionData, CancellationToken cancellationToken)
        {
            // Get the Salesforce object service
            IObjectService? objectService = await _salesforceObjectService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (objectService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceContactService.ServiceName} is not available."),
                };
            }

            // Make the API call to create the bookmark definition
            CreateBookmarkDefinitionResponse response = await objectService.CreateBookmarkDefinitionAsync(bookmarkDefinitionData, ConfigureCallContext(tenantCode, userId!, cancellationToken)).ConfigureAwait(false);
            // On success the result carries the reply's RemoteId.
            return HandleResponse(response, r => r.RemoteId);
        }

        /// <summary>
        /// Creates a bookmark in the same way. The caller's request goes out unchanged, with the
        /// tenant and user id in the headers.
        /// </summary>
        private async Task<ActionCrmResponse> CreateSalesforceBookmarkAsync(string tenantCode, string? userId, CreateBookmarkRequest bookmarkData, CancellationToken cancellationToken)
        {
            // Get the Salesforce object service
            IObjectService? objectService = await _salesforceObjectService.GetServiceAsync(cancellationToken).ConfigureAwait(false);
            if (objectService is null)
            {
                return new ActionCrmResponse
                {
                    Exception = new Exception($"A suitable service provider for {_salesforceContactService.ServiceName} is not available."),
                };
            }

            // Make the API call to create the bookmark
            CreateBookmarkResponse response = await objectService.CreateBookmarkAsync(bookmarkData, ConfigureCallContext(tenantCode, userId!, cancellationToken)).ConfigureAwait(false);
            // On success the result carries the reply's RemoteId.
            return HandleResponse(response, r => r.RemoteId);
        }
        #endregion
    }
}
