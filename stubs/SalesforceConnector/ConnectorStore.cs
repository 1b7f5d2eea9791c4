// Stand-in for the product's Salesforce connector: its records, kept in memory a tenant apart,
// and the campaigns and custom field definitions read from the seed file.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Serialization;
using CYVITIX.Salesforce.Contract.Enums;
using CYVITIX.Salesforce.Contract.Models.Accounts;
using CYVITIX.Salesforce.Contract.Models.Activities;
using CYVITIX.Salesforce.Contract.Models.Campaigns;
using CYVITIX.Salesforce.Contract.Models.Contacts;
using CYVITIX.Salesforce.Contract.Models.CustomFields;
using CYVITIX.Salesforce.Contract.Models.Objects;

namespace CYVITIX.Salesforce.Connector
{
    public class ConnectorStore
    {
        private readonly ConcurrentDictionary<string, TenantData> _tenants = new();
        private long _lastId;

        public ConnectorStore(ConnectorSeed seed)
        {
            Seed = seed;
        }

        public ConnectorSeed Seed { get; }

        public TenantData Tenant(string tenantCode) => _tenants.GetOrAdd(tenantCode, _ => new TenantData());

        /// <summary>A new id: the object's key prefix, then a number that grows, so that ids sort in creation order.</summary>
        public string NewId(string prefix) => prefix + Interlocked.Increment(ref _lastId).ToString("D12");
    }

    public class TenantData
    {
        public SortedDictionary<string, StoredContact> Contacts { get; } = new();
        public SortedDictionary<string, AccountData> Accounts { get; } = new();
        public Dictionary<string, CreateEmailActivityRequest> Emails { get; } = new();
        public Dictionary<string, CreateCaseRequest> Cases { get; } = new();
        public Dictionary<string, CreateOpportunityRequest> Opportunities { get; } = new();
        public Dictionary<string, Dictionary<string, string>> CustomFieldValues { get; } = new();
        public Dictionary<string, string> BookmarkDefinitions { get; } = new();
        public Dictionary<string, CreateBookmarkRequest> Bookmarks { get; } = new();
    }

    public class StoredContact
    {
        public StoredContact(CreateContactRequest data)
        {
            Data = data;
        }

        public CreateContactRequest Data { get; set; }
        public Dictionary<string, string?> Notes { get; } = new();
    }

    public class ConnectorSeed
    {
        public List<SeedCampaign> Campaigns { get; set; } = new();
        public Dictionary<CRMObjectType, List<CustomField>> CustomFields { get; set; } = new();

        public static ConnectorSeed Load(string? path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return new ConnectorSeed();
            }

            JsonSerializerOptions options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
            ConnectorSeed seed = JsonSerializer.Deserialize<ConnectorSeed>(File.ReadAllText(path), options) ?? new ConnectorSeed();
            foreach (SeedDocument document in seed.Campaigns.SelectMany(c => c.Documents))
            {
                document.Size = document.Content.LongLength;
            }
            return seed;
        }
    }

    public class SeedCampaign : CampaignData
    {
        public List<SeedDocument> Documents { get; set; } = new();
        public List<string> Members { get; set; } = new();
    }

    public class SeedDocument : CampaignDocumentMetadata
    {
        public byte[] Content { get; set; } = Array.Empty<byte>();
    }
}
