// Stand-in for the product's Salesforce connector: the six services of CYVITIX.Salesforce.Contract,
// doing their work on the in-memory ConnectorStore, each tenant apart by the X-Tenant-Code header.
using CYVITIX.Salesforce.Contract.Enums;
using CYVITIX.Salesforce.Contract.Models.Accounts;
using CYVITIX.Salesforce.Contract.Models.Activities;
using CYVITIX.Salesforce.Contract.Models.Campaigns;
using CYVITIX.Salesforce.Contract.Models.Contacts;
using CYVITIX.Salesforce.Contract.Models.CustomFields;
using CYVITIX.Salesforce.Contract.Models.Objects;
using CYVITIX.Salesforce.Contract.Services;
using CYVITIX.Service.Base.Models;
using CYVITIX.Service.Base.Models.Request;
using CYVITIX.Service.Base.Models.Responses;
using ProtoBuf.Grpc;

namespace CYVITIX.Salesforce.Connector
{
    public class ConnectorService : IContactService, IAccountService, IActivityService, ICampaignService, ICustomFieldService, IObjectService
    {
        private readonly ConnectorStore _store;

        public ConnectorService(ConnectorStore store)
        {
            _store = store;
        }

        #region Contacts

        public Task<CreateContactResponse> CreateContactAsync(CreateContactRequest request, CallContext context = default)
        {
            return Run(context, tenant =>
            {
                string remoteId = _store.NewId(request.ContactType == ContactType.Lead ? "00Q" : "003");
                tenant.Contacts[remoteId] = new StoredContact(request);
                SetCustomFields(tenant, remoteId, request.CustomFields);
                return new CreateContactResponse { RemoteId = remoteId };
            });
        }

        public Task<UpdateContactResponse> UpdateContactAsync(UpdateContactRequest request, CallContext context = default)
        {
            return Run(context, tenant =>
            {
                if (!tenant.Contacts.TryGetValue(request.RemoteId, out StoredContact? contact))
                {
                    return NotFound<UpdateContactResponse>("Contact", request.RemoteId);
                }

                contact.Data = request;
                SetCustomFields(tenant, request.RemoteId, request.CustomFields);
                return new UpdateContactResponse();
            });
        }

        public Task<UpdateGDPRSettingsContactResponse> UpdateGDPRSettingsContactAsync(UpdateGDPRSettingsContactRequest request, CallContext context = default)
        {
            return Run(context, tenant =>
            {
                if (!tenant.Contacts.TryGetValue(request.RemoteContactId, out StoredContact? contact))
                {
                    return NotFound<UpdateGDPRSettingsContactResponse>("Contact", request.RemoteContactId);
                }

                contact.Data.CallConsented = request.CallConsented;
                contact.Data.EmailConsented = request.EmailConsented;
                return new UpdateGDPRSettingsContactResponse();
            });
        }

        public Task<UpsertNoteToContactResponse> UpsertNoteToContactAsync(UpsertNoteToContactRequest request, CallContext context = default)
        {
            return Run(context, tenant =>
            {
                if (!tenant.Contacts.TryGetValue(request.RemoteContactId, out StoredContact? contact))
                {
                    return NotFound<UpsertNoteToContactResponse>("Contact", request.RemoteContactId);
                }

                contact.Notes[request.Title] = request.Body;
                return new UpsertNoteToContactResponse();
            });
        }

        public Task<DeleteContactResponse> DeleteContactAsync(DeleteContactRequest request, CallContext context = default)
        {
            return Run(context, tenant =>
            {
                if (!tenant.Contacts.Remove(request.RemoteId))
                {
                    return NotFound<DeleteContactResponse>("Contact", request.RemoteId);
                }

                tenant.CustomFieldValues.Remove(request.RemoteId);
                return new DeleteContactResponse();
            });
        }

        #endregion

        #region Accounts

        public Task<CreateAccountResponse> CreateAccountAsync(CreateAccountRequest request, CallContext context = default)
        {
            return Run(context, tenant =>
            {
                string remoteId = _store.NewId("001");
                tenant.Accounts[remoteId] = ToAccount(remoteId, request);
                SetCustomFields(tenant, remoteId, request.CustomFields);
                return new CreateAccountResponse { RemoteId = remoteId };
            });
        }

        public Task<CreateAccountResponse> UpdateAccountAsync(CreateAccountRequest request, CallContext context = default)
        {
            return Run(context, tenant =>
            {
                string remoteId = request.RemoteId ?? string.Empty;
                if (!tenant.Accounts.ContainsKey(remoteId))
                {
                    return NotFound<CreateAccountResponse>("Account", remoteId);
                }

                tenant.Accounts[remoteId] = ToAccount(remoteId, request);
                SetCustomFields(tenant, remoteId, request.CustomFields);
                return new CreateAccountResponse { RemoteId = remoteId };
            });
        }

        public Task<GetAccountResponse> GetAccountAsync(GetAccountRequest request, CallContext context = default)
        {
            return Run(context, tenant => tenant.Accounts.TryGetValue(request.RemoteId, out AccountData? account)
                ? new GetAccountResponse { Data = account }
                : NotFound<GetAccountResponse>("Account", request.RemoteId));
        }

        public Task<ListAccountsResponse> ListAccountsAsync(ListAccountsRequest request, CallContext context = default)
        {
            return Run(context, tenant =>
            {
                (AccountData[] page, PaginationData pagination) = Page(tenant.Accounts.Values, request.PagedRequest);
                return new ListAccountsResponse { Data = page, Pagination = pagination };
            });
        }

        public Task<DeleteAccountResponse> DeleteAccountAsync(DeleteAccountRequest request, CallContext context = default)
        {
            return Run(context, tenant =>
            {
                if (!tenant.Accounts.Remove(request.RemoteId))
                {
                    return NotFound<DeleteAccountResponse>("Account", request.RemoteId);
                }

                tenant.CustomFieldValues.Remove(request.RemoteId);
                return new DeleteAccountResponse();
            });
        }

        private static AccountData ToAccount(string remoteId, CreateAccountRequest request)
        {
            return new AccountData
            {
                RemoteId = remoteId,
                Name = request.Name,
                Website = request.Website,
                Phone = request.Phone,
                Industry = request.Industry,
                AddressInformation = request.AddressInformation
            };
        }

        #endregion

        #region Activities

        public Task<CreateEmailActivityResponse> CreateEmailActivityAsync(CreateEmailActivityRequest request, CallContext context = default)
        {
            return Run(context, tenant =>
            {
                string? unknown = request.RemoteToContactIds.FirstOrDefault(id => !tenant.Contacts.ContainsKey(id));
                if (unknown is not null)
                {
                    return NotFound<CreateEmailActivityResponse>("Contact", unknown);
                }

                string remoteId = _store.NewId("00T");
                tenant.Emails[remoteId] = request;
                return new CreateEmailActivityResponse { RemoteId = remoteId };
            });
        }

        #endregion

        #region Campaigns

        public Task<GetCandidateCampaignsResponse> GetCandidateCampaignsAsync(GetCandidateCampaignsRequest request, CallContext context = default)
        {
            IEnumerable<CampaignData> matches = _store.Seed.Campaigns
                .Where(c => string.IsNullOrEmpty(request.SeachTerm) || c.Name.Contains(request.SeachTerm, StringComparison.OrdinalIgnoreCase));
            (CampaignData[] page, PaginationData pagination) = Page(matches, request.PagedRequest);
            return Task.FromResult(new GetCandidateCampaignsResponse { Data = page, Pagination = pagination });
        }

        public Task<GetCampaignResponse> GetCampaignAsync(GetCampaignRequest request, CallContext context = default)
        {
            SeedCampaign? campaign = FindCampaign(request.RemoteCampaignId);
            return Task.FromResult(campaign is null
                ? NotFound<GetCampaignResponse>("Campaign", request.RemoteCampaignId)
                : new GetCampaignResponse { Data = campaign });
        }

        public Task<GetCampaignDocumentsMetadataResponse> GetCampaignDocumentsMetadataAsync(GetCampaignDocumentsMetadataRequest request, CallContext context = default)
        {
            SeedCampaign? campaign = FindCampaign(request.RemoteCampaignId);
            return Task.FromResult(campaign is null
                ? NotFound<GetCampaignDocumentsMetadataResponse>("Campaign", request.RemoteCampaignId)
                : new GetCampaignDocumentsMetadataResponse { Data = campaign.Documents.ToArray<CampaignDocumentMetadata>() });
        }

        public Task<GetCampaignDocumentContentResponse> GetCampaignDocumentContentAsync(GetCampaignDocumentContentRequest request, CallContext context = default)
        {
            SeedDocument? document = _store.Seed.Campaigns.SelectMany(c => c.Documents).FirstOrDefault(d => d.RemoteId == request.RemoteDocumentId);
            return Task.FromResult(document is null
                ? NotFound<GetCampaignDocumentContentResponse>("Document", request.RemoteDocumentId)
                : new GetCampaignDocumentContentResponse { Data = document.Content });
        }

        public Task<GetCampaignMembersResponse> GetCampaignMembersAsync(GetCampaignMembersRequest request, CallContext context = default)
        {
            SeedCampaign? campaign = FindCampaign(request.RemoteCampaignId);
            if (campaign is null)
            {
                return Task.FromResult(NotFound<GetCampaignMembersResponse>("Campaign", request.RemoteCampaignId));
            }

            (string[] page, PaginationData pagination) = Page(campaign.Members, request.PagedRequest);
            return Task.FromResult(new GetCampaignMembersResponse { Data = page, Pagination = pagination });
        }

        private SeedCampaign? FindCampaign(string remoteCampaignId) => _store.Seed.Campaigns.FirstOrDefault(c => c.RemoteId == remoteCampaignId);

        #endregion

        #region Custom fields

        public Task<GetAllCustomFieldMetadataResponse> GetAllCustomFieldMetadataAsync(GetAllCustomFieldMetadataRequest request, CallContext context = default)
        {
            (CustomField[] page, PaginationData _) = Page(FieldsOf(request.ObjectType), request.PagedRequest);
            return Task.FromResult(new GetAllCustomFieldMetadataResponse { Data = page });
        }

        public Task<GetCustomFieldMetadataResponse> GetCustomFieldMetadataAsync(GetCustomFieldMetadataRequest request, CallContext context = default)
        {
            CustomField? field = FieldsOf(request.ObjectType).FirstOrDefault(f => f.RemoteCustomFieldId == request.RemotePropertyName);
            return Task.FromResult(field is null
                ? NotFound<GetCustomFieldMetadataResponse>("Custom field", request.RemotePropertyName)
                : new GetCustomFieldMetadataResponse { Data = field });
        }

        public Task<GetCustomFieldDataResponse> GetCustomFieldDataAsync(GetCustomFieldDataRequest request, CallContext context = default)
        {
            return Run(context, tenant =>
            {
                if (!ObjectExists(tenant, request.ObjectType, request.RemoteObjectId))
                {
                    return NotFound<GetCustomFieldDataResponse>(request.ObjectType.ToString(), request.RemoteObjectId);
                }

                Dictionary<string, string> values = tenant.CustomFieldValues.GetValueOrDefault(request.RemoteObjectId) ?? new Dictionary<string, string>();
                return new GetCustomFieldDataResponse { Data = new Dictionary<string, string>(values) };
            });
        }

        public Task<UpdateCustomFieldsResponse> UpdateCustomFieldsAsync(UpdateCustomFieldsRequest request, CallContext context = default)
        {
            return Run(context, tenant =>
            {
                if (!ObjectExists(tenant, request.ObjectType, request.RemoteObjectId))
                {
                    return NotFound<UpdateCustomFieldsResponse>(request.ObjectType.ToString(), request.RemoteObjectId);
                }

                SetCustomFields(tenant, request.RemoteObjectId, request.CustomFields);
                return new UpdateCustomFieldsResponse();
            });
        }

        private List<CustomField> FieldsOf(CRMObjectType objectType) => _store.Seed.CustomFields.GetValueOrDefault(objectType) ?? new List<CustomField>();

        private bool ObjectExists(TenantData tenant, CRMObjectType objectType, string remoteObjectId)
        {
            return objectType switch
            {
                CRMObjectType.Contact or CRMObjectType.Lead => tenant.Contacts.ContainsKey(remoteObjectId),
                CRMObjectType.Account => tenant.Accounts.ContainsKey(remoteObjectId),
                CRMObjectType.Case => tenant.Cases.ContainsKey(remoteObjectId),
                CRMObjectType.Opportunity => tenant.Opportunities.ContainsKey(remoteObjectId),
                _ => FindCampaign(remoteObjectId) is not null
            };
        }

        private static void SetCustomFields(TenantData tenant, string remoteObjectId, Dictionary<string, string>? customFields)
        {
            if (customFields is null || customFields.Count == 0)
            {
                return;
            }

            if (!tenant.CustomFieldValues.TryGetValue(remoteObjectId, out Dictionary<string, string>? values))
            {
                values = new Dictionary<string, string>();
                tenant.CustomFieldValues[remoteObjectId] = values;
            }

            foreach (KeyValuePair<string, string> field in customFields)
            {
                values[field.Key] = field.Value;
            }
        }

        #endregion

        #region Objects

        public Task<CreateCaseResponse> CreateCaseAsync(CreateCaseRequest request, CallContext context = default)
        {
            return Run(context, tenant =>
            {
                if (request.LinkToAccount && !tenant.Accounts.ContainsKey(request.RemoteAccountId ?? string.Empty))
                {
                    return NotFound<CreateCaseResponse>("Account", request.RemoteAccountId);
                }
                if (!request.LinkToAccount && !tenant.Contacts.ContainsKey(request.RemoteContactId ?? string.Empty))
                {
                    return NotFound<CreateCaseResponse>("Contact", request.RemoteContactId);
                }

                string remoteId = _store.NewId("500");
                tenant.Cases[remoteId] = request;
                SetCustomFields(tenant, remoteId, request.CustomFields);
                return new CreateCaseResponse { RemoteId = remoteId };
            });
        }

        public Task<CreateOpportunityResponse> CreateOpportunityAsync(CreateOpportunityRequest request, CallContext context = default)
        {
            return Run(context, tenant =>
            {
                if (!string.IsNullOrEmpty(request.RemoteContactId) && !tenant.Contacts.ContainsKey(request.RemoteContactId))
                {
                    return NotFound<CreateOpportunityResponse>("Contact", request.RemoteContactId);
                }
                if (!string.IsNullOrEmpty(request.RemoteAccountId) && !tenant.Accounts.ContainsKey(request.RemoteAccountId))
                {
                    return NotFound<CreateOpportunityResponse>("Account", request.RemoteAccountId);
                }

                string remoteId = _store.NewId("006");
                tenant.Opportunities[remoteId] = request;
                SetCustomFields(tenant, remoteId, request.CustomFields);
                return new CreateOpportunityResponse { RemoteId = remoteId };
            });
        }

        public Task<CreateBookmarkDefinitionResponse> CreateBookmarkDefinitionAsync(CreateBookmarkDefinitionRequest request, CallContext context = default)
        {
            return Run(context, tenant =>
            {
                string remoteId = _store.NewId("0BD");
                tenant.BookmarkDefinitions[remoteId] = request.Name;
                return new CreateBookmarkDefinitionResponse { RemoteId = remoteId };
            });
        }

        public Task<CreateBookmarkResponse> CreateBookmarkAsync(CreateBookmarkRequest request, CallContext context = default)
        {
            return Run(context, tenant =>
            {
                if (!tenant.BookmarkDefinitions.ContainsKey(request.RemoteBookmarkDefinitionId))
                {
                    return NotFound<CreateBookmarkResponse>("Bookmark definition", request.RemoteBookmarkDefinitionId);
                }

                string remoteId = _store.NewId("0BK");
                tenant.Bookmarks[remoteId] = request;
                return new CreateBookmarkResponse { RemoteId = remoteId };
            });
        }

        #endregion

        #region helper methods

        /// <summary>Does the work on the data of the call's tenant, one call of that tenant at a time.</summary>
        private Task<T> Run<T>(CallContext context, Func<TenantData, T> work)
        {
            TenantData tenant = _store.Tenant(context.RequestHeaders?.GetValue("x-tenant-code") ?? string.Empty);
            lock (tenant)
            {
                return Task.FromResult(work(tenant));
            }
        }

        private static T NotFound<T>(string objectName, string? remoteId) where T : GrpcResponse, new()
        {
            return new T { Error = new GrpcError { Title = "NOT_FOUND", Details = $"{objectName} '{remoteId}' does not exist" } };
        }

        /// <summary>One page of the items, by a page number that starts at 1.</summary>
        private static (T[] Page, PaginationData Pagination) Page<T>(IEnumerable<T> items, GrpcPagedRequest pagedRequest)
        {
            T[] all = items.ToArray();
            T[] page = all.Skip((pagedRequest.PageNumber - 1) * pagedRequest.PageSize).Take(pagedRequest.PageSize).ToArray();
            return (page, new PaginationData { PageNumber = pagedRequest.PageNumber, PageSize = pagedRequest.PageSize, TotalCount = all.Length });
        }

        #endregion
    }
}
