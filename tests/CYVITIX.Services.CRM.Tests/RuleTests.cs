/*
 * Tests rules that apply across operations rather than to one record type. Connector errors come
 * back as exception messages on the responses. Null case and opportunity input is refused. Tenants
 * are kept apart, and GDPR status strings and email body types map to fixed fields. One test
 * builds its own service host to watch how connections to the connector open and close when the
 * configured address changes and when the host is disposed. The last test checks the
 * social-platform enum conversions in both directions.
 */
using System.Net.NetworkInformation;
using CYVITIX.Salesforce.Contract.Services;
using CYVITIX.Service.Base.Models.Request;
using CYVITIX.Service.Datastore.Postgres.DomainModels;
using CYVITIX.Service.Datastore.Postgres.Enums;
using CYVITIX.Service.Datastore.Postgres.Models.Contacts;
using CYVITIX.Services.CRM.Models;
using CYVITIX.Services.CRM.Models.Accounts;
using CYVITIX.Services.CRM.Models.Extensions;
using CYVITIX.Services.CRM.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace CYVITIX.Services.CRM.Tests
{
    [Collection("connector")]
    public class RuleTests
    {
        private readonly ConnectorFixture _connector;

        public RuleTests(ConnectorFixture connector)
        {
            _connector = connector;
        }

        [Fact]
        public async Task ConnectorErrorComesBackAsTitleAndDetails()
        {
            string tenant = ConnectorFixture.NewTenant();

            // The contact id does not exist, so the failure shows up on the response, not as a
            // thrown exception. The message is the error code, a colon, and the detail, and
            // RemoteId stays null.
            ActionCrmResponse action = await _connector.Crm.UpdateContactAsync(tenant, false, "user-1", new Contact { RemoteId = "003NONE" }, null!);
            ObjectCrmResponse<CRMAccountData> item = await _connector.Crm.GetAccountAsync(tenant, "user-1", "001NONE");
            PagedCrmResponse<string> page = await _connector.Crm.GetCampaignMembersAsync(tenant, "user-1", new GrpcPagedRequest(), "701NONE");

            Assert.Equal("NOT_FOUND: Contact '003NONE' does not exist", action.Exception!.Message);
            Assert.Null(action.RemoteId);
            Assert.Equal("NOT_FOUND: Account '001NONE' does not exist", item.Exception!.Message);
            Assert.Equal("NOT_FOUND: Campaign '701NONE' does not exist", page.Exception!.Message);
        }

        [Fact]
        public async Task NullCaseAndNullOpportunityAreRefused()
        {
            // No records are needed, since the null input is refused; the refusal comes back as
            // the response's exception message.
            ActionCrmResponse caseResponse = await _connector.Crm.CreateCaseAsync("t", false, ConnectorFixture.User, null!, false, "003A");
            ActionCrmResponse opportunityResponse = await _connector.Crm.CreateOpportunityAsync("t", false, ConnectorFixture.User, null!, "003A");

            Assert.Equal("caseDocument is null", caseResponse.Exception!.Message);
            Assert.Equal("opportunity is null", opportunityResponse.Exception!.Message);
        }

        [Fact]
        public async Task TenantsDoNotSeeEachOthersRecords()
        {
            string tenant = ConnectorFixture.NewTenant();
            string other = ConnectorFixture.NewTenant();
            string accountId = await _connector.CreateAccountAsync(tenant);

            // An account created under one tenant can be neither read nor listed under another,
            // yet is still readable under its own tenant.
            Assert.False((await _connector.Crm.GetAccountAsync(other, "user-1", accountId)).Success);
            Assert.Empty((await _connector.Crm.ListAccountAsync(other, "user-1", new GrpcPagedRequest())).Data!);
            Assert.Equal(accountId, (await _connector.Crm.GetAccountAsync(tenant, "user-1", accountId)).Data!.RemoteId);
        }

        [Fact]
        public async Task OnlyTheConsentedStatusGivesConsent()
        {
            string tenant = ConnectorFixture.NewTenant();
            // Only the exact text of GDPRStatus.Consented gives consent. The lowercase "consented"
            // for calls is stored as false, and a contact with no GdprSettings gets false for
            // both.
            Contact withSettings = new Contact { GdprSettings = new GdprSettings { CallConsent = "consented", EmailConsent = GDPRStatus.Consented.ToString() } };

            string firstId = (await _connector.Crm.CreateContactAsync(tenant, false, "user-1", withSettings, null!)).RemoteId!;
            string secondId = (await _connector.Crm.CreateContactAsync(tenant, false, "user-1", new Contact(), null!)).RemoteId!;

            Salesforce.Contract.Models.Contacts.CreateContactRequest first = _connector.Tenant(tenant).Contacts[firstId].Data;
            Salesforce.Contract.Models.Contacts.CreateContactRequest second = _connector.Tenant(tenant).Contacts[secondId].Data;
            Assert.Equal((false, true), (first.CallConsented, first.EmailConsented));
            Assert.Equal((false, false), (second.CallConsented, second.EmailConsented));
        }

        [Fact]
        public async Task TextEmailBodyTravelsAsTextBody()
        {
            string tenant = ConnectorFixture.NewTenant();
            string[] contacts = { await _connector.CreateContactAsync(tenant) };
            EmailRecord email = new EmailRecord { Body = "Hi", BodyType = EmailBodyType.Text };

            ActionCrmResponse response = await _connector.Crm.CreateEmailActivityAsync(tenant, ConnectorFixture.User, email, contacts);

            Salesforce.Contract.Models.Activities.CreateEmailActivityRequest stored = _connector.Tenant(tenant).Emails[response.RemoteId!];
            // A Text body goes to TextBody and leaves HtmlBody null. An unset sender address is
            // passed on as an empty string, not null.
            Assert.Equal((null, "Hi", string.Empty), (stored.HtmlBody, stored.TextBody, stored.FromAddress));
        }

        [Fact]
        public async Task ConnectionToTheConnectorClosesWhenItsAddressChangesAndAtShutdown()
        {
            string address = _connector.App.Urls.Single();
            int port = new Uri(address).Port;
            // A separate provider over a writable in-memory configuration lets the test change the
            // connector address while the service is in use.
            IConfiguration configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?> { [SalesforceConnector.ServiceName] = address }).Build();
            ServiceProvider provider = StartTests.BuildHost(configuration);
            ICRMService crm = provider.GetRequiredService<ICRMService>();
            int before = OpenConnections(port);

            Assert.True((await crm.ListAccountAsync(ConnectorFixture.NewTenant(), "user-1", new GrpcPagedRequest())).Success);
            // The trailing slash gives a different address string for the same server. The test
            // expects the next call to open a new connection and close the old one.
            configuration[SalesforceConnector.ServiceName] = address + "/";
            Assert.True((await crm.ListAccountAsync(ConnectorFixture.NewTenant(), "user-1", new GrpcPagedRequest())).Success);

            // One connection more than before shows the first connection was closed rather than
            // kept next to the second; disposing the provider must then close the last one.
            Assert.Equal(before + 1, await OpenConnectionsSettledAsync(port, before + 1));
            await provider.DisposeAsync();
            Assert.Equal(before, await OpenConnectionsSettledAsync(port, before));
        }

        /// <summary>
        /// Counts established TCP connections on the whole machine whose remote port is the
        /// connector's port, whatever process owns them.
        /// </summary>
        private static int OpenConnections(int port) =>
            IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections().Count(c => c.RemoteEndPoint.Port == port && c.State == TcpState.Established);

        private static async Task<int> OpenConnectionsSettledAsync(int port, int expected)
        {
            // Polls up to 50 times, 100 ms apart (about 5 seconds), stopping early once the count
            // matches; the final count is returned either way, so a failing assert shows the real
            // value.
            for (int attempt = 0; attempt < 50 && OpenConnections(port) != expected; attempt++)
            {
                await Task.Delay(100);
            }

            return OpenConnections(port);
        }

        [Fact]
        public void SocialPlatformsKeepTheirNetworkBothWays()
        {
            // The CRM enum spells Linkedin while both contract enums spell LinkedIn; each
            // conversion, out and back, must keep the same network.
            Assert.Equal(Salesforce.Contract.Enums.SocialPlatformType.Twitter, SocialPlatformType.Twitter.ToSalesforceEnum());
            Assert.Equal(Salesforce.Contract.Enums.SocialPlatformType.LinkedIn, SocialPlatformType.Linkedin.ToSalesforceEnum());
            Assert.Equal(Hubspot.Contract.Enums.SocialPlatformType.Twitter, SocialPlatformType.Twitter.ToHubspotEnum());
            Assert.Equal(Hubspot.Contract.Enums.SocialPlatformType.LinkedIn, SocialPlatformType.Linkedin.ToHubspotEnum());
            Assert.Equal(SocialPlatformType.Twitter, Salesforce.Contract.Enums.SocialPlatformType.Twitter.ToCrmEnum());
            Assert.Equal(SocialPlatformType.Linkedin, Salesforce.Contract.Enums.SocialPlatformType.LinkedIn.ToCrmEnum());
            Assert.Equal(SocialPlatformType.Twitter, Hubspot.Contract.Enums.SocialPlatformType.Twitter.ToCrmEnum());
            Assert.Equal(SocialPlatformType.Linkedin, Hubspot.Contract.Enums.SocialPlatformType.LinkedIn.ToCrmEnum());
        }
    }
}
