/*
 * Starts the connector host once for the whole "connector" collection, seeding it from a temporary
 * JSON file, and builds ICRMService against the address the host really bound. Tests therefore go
 * through the same client path a host uses. The helpers create contacts and accounts through that
 * client, and Tenant exposes the host's ConnectorStore so tests can check what arrived. xUnit
 * calls InitializeAsync before any test and DisposeAsync after the last one.
 */
using CYVITIX.Salesforce.Connector;
using CYVITIX.Salesforce.Contract.Services;
using CYVITIX.Service.Datastore.Postgres.DomainModels;
using CYVITIX.Service.Datastore.Postgres.Enums;
using CYVITIX.Services.CRM.Models;
using CYVITIX.Services.CRM.Models.Accounts;
using CYVITIX.Services.CRM.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace CYVITIX.Services.CRM.Tests
{
    /// <summary>The stand-in connector, started on 127.0.0.1 at a free port with the tests' seed, and ICRMService joined to it as a host joins it.</summary>
    public sealed class ConnectorFixture : IAsyncLifetime
    {
        /// <summary>
        /// The seed holds three campaigns, two of them with "Spring" in the name, and 701A alone
        /// has documents and three members. It also holds custom-field definitions for Contact and
        /// Opportunity. The campaign and custom-field tests expect exactly these values.
        /// </summary>
        private const string Seed = """
            {
              "Campaigns": [
                { "RemoteId": "701A", "Name": "Spring Launch", "StartDate": "2026-03-01T00:00:00Z", "EndDate": "2026-05-31T00:00:00Z",
                  "Documents": [ { "RemoteId": "069A", "Name": "Script", "FileType": "txt", "Content": "SGVsbG8=" },
                                 { "RemoteId": "069B", "Name": "Flyer", "FileType": "pdf", "Content": "JVBERi0=" } ],
                  "Members": [ "003A", "003B", "003C" ] },
                { "RemoteId": "701B", "Name": "Spring Follow-up", "Documents": [], "Members": [] },
                { "RemoteId": "701C", "Name": "Autumn Renewals", "Documents": [], "Members": [] }
              ],
              "CustomFields": {
                "Contact": [ { "RemoteCustomFieldId": "Region__c", "Label": "Region", "FieldType": "Text", "IsNullable": true } ],
                "Opportunity": [
                  { "RemoteCustomFieldId": "Won__c", "Label": "Won", "FieldType": "Boolean" },
                  { "RemoteCustomFieldId": "Note__c", "Label": "Note", "FieldType": "Text" },
                  { "RemoteCustomFieldId": "Stage__c", "Label": "Stage", "FieldType": "Picklist" },
                  { "RemoteCustomFieldId": "Tags__c", "Label": "Tags", "FieldType": "MultiPicklist" },
                  { "RemoteCustomFieldId": "Score__c", "Label": "Score", "FieldType": "Number" }
                ]
              }
            }
            """;

        private string _seedPath = string.Empty;

        public WebApplication App { get; private set; } = null!;
        public ICRMService Crm { get; private set; } = null!;

        /// <summary>
        /// The email, case and opportunity tests expect the DisplayName and ProviderUserId of this
        /// user as sender name and owner id.
        /// </summary>
        public static User User { get; } = new User { Id = "user-1", DisplayName = "Test User", AuthInfo = new AuthInfo { ProviderUserId = "005OWNER" } };

        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, and each call yields a new code.
        /// </summary>
        public static string NewTenant() => Guid.NewGuid().ToString("N");

        /// <summary>
        /// Reads the host's store through its service container, going around the connector API, so
        /// tests see exactly what the client sent.
        /// </summary>
        public TenantData Tenant(string tenantCode) => App.Services.GetRequiredService<ConnectorStore>().Tenant(tenantCode);

        public async Task<string> CreateContactAsync(string tenantCode, ContactType contactType = ContactType.Contact)
        {
            Contact contact = new Contact { ContactType = contactType, FirstName = "Ada", LastName = "Lovelace" };
            ActionCrmResponse response = await Crm.CreateContactAsync(tenantCode, false, User.Id, contact, null!).ConfigureAwait(false);
            return response.RemoteId!;
        }

        public async Task<string> CreateAccountAsync(string tenantCode, string name = "Acme")
        {
            ActionCrmResponse response = await Crm.CreateAccountAsync(tenantCode, false, User.Id, new CRMAccountData { Name = name }, new Dictionary<string, string>()).ConfigureAwait(false);
            return response.RemoteId!;
        }

        public async Task InitializeAsync()
        {
            _seedPath = Path.GetTempFileName();
            await File.WriteAllTextAsync(_seedPath, Seed).ConfigureAwait(false);
            // Port 0 lets the operating system choose a free port. The seed path and a Warning log
            // level are passed as command-line arguments to the host.
            App = ConnectorHost.Build(new[] { "--urls", "http://127.0.0.1:0", "--seed", _seedPath, "--Logging:LogLevel:Default", "Warning" });
            await App.StartAsync().ConfigureAwait(false);
            // Single() requires the started host to report exactly one URL. That URL is given as
            // configuration under the connector's service name.
            Crm = StartTests.ResolveCrmService(new Dictionary<string, string?> { [SalesforceConnector.ServiceName] = App.Urls.Single() });
        }

        public async Task DisposeAsync()
        {
            await App.DisposeAsync().ConfigureAwait(false);
            // The seed file is deleted only after the host has been disposed.
            File.Delete(_seedPath);
        }
    }

    /// <summary>
    /// Binds the "connector" collection name to ConnectorFixture, so xUnit builds one fixture and
    /// shares it with every class in the collection.
    /// </summary>
    [CollectionDefinition("connector")]
    public class ConnectorCollection : ICollectionFixture<ConnectorFixture>
    {
    }
}
