/*
 * Tests that email activities, cases, opportunities, bookmark definitions and bookmarks created
 * through the CRM service reach the connector with the right fields. Each test calls ICRMService
 * through the shared fixture, takes the RemoteId from the ActionCrmResponse, and uses it as the
 * key into the tenant's records held by the running connector. Each test starts with its own
 * NewTenant code, so a lookup can only find records that test made. The owner and sender values
 * checked here come from the fixture's static User.
 */
using CYVITIX.Salesforce.Contract.Models.Activities;
using CYVITIX.Salesforce.Contract.Models.Objects;
using CYVITIX.Service.Datastore.Postgres.DomainModels;
using CYVITIX.Service.Datastore.Postgres.Enums;
using CYVITIX.Services.CRM.Models;

namespace CYVITIX.Services.CRM.Tests
{
    /// <summary>
    /// Joins the xUnit "connector" collection, so this class shares one started ConnectorFixture
    /// with the other classes that name it. xUnit does not run tests in the same collection in
    /// parallel.
    /// </summary>
    [Collection("connector")]
    public class ActivityAndObjectJobTests
    {
        private readonly ConnectorFixture _connector;

        public ActivityAndObjectJobTests(ConnectorFixture connector)
        {
            _connector = connector;
        }

        [Fact]
        public async Task CreateEmailActivityLogsTheEmail()
        {
            string tenant = ConnectorFixture.NewTenant();
            // Two recipients show that the whole contact id array is passed on, in the same order.
            string[] contacts = { await _connector.CreateContactAsync(tenant), await _connector.CreateContactAsync(tenant) };
            EmailRecord email = new EmailRecord
            {
                FromAddress = "sales@cyvitix.example", Subject = "Offer", Body = "<p>Hi</p>", BodyType = EmailBodyType.Html,
                CreatedDate = new DateTime(2026, 12, 1, 9, 30, 0, DateTimeKind.Utc), AttachmentFileName = "offer.pdf", AttachmentUrl = "https://files.example/offer.pdf"
            };

            // The returned RemoteId is the key under which the connector filed the request; the
            // lookup below fails if it is null.
            ActionCrmResponse response = await _connector.Crm.CreateEmailActivityAsync(tenant, ConnectorFixture.User, email, contacts);

            CreateEmailActivityRequest stored = _connector.Tenant(tenant).Emails[response.RemoteId!];
            Assert.Equal(contacts, stored.RemoteToContactIds);
            // FromName comes from User.DisplayName, not from the email record. Because BodyType is
            // Html, the body lands in HtmlBody and TextBody stays null.
            Assert.Equal(("sales@cyvitix.example", "Test User", "Offer", "<p>Hi</p>", null), (stored.FromAddress, stored.FromName, stored.Subject, stored.HtmlBody, stored.TextBody));
            // RemoteOwnerId is taken from User.AuthInfo.ProviderUserId and UserId from User.Id.
            // AttachmentFileName arrives as AttachmentName.
            Assert.Equal((email.CreatedDate.Value, "005OWNER", "user-1", "offer.pdf"), (stored.MessageDate, stored.RemoteOwnerId, stored.UserId, stored.AttachmentName));
        }

        [Fact]
        public async Task CreateCaseLinksItToTheContactOrToTheAccount()
        {
            string tenant = ConnectorFixture.NewTenant();
            string contactId = await _connector.CreateContactAsync(tenant);
            string accountId = await _connector.CreateAccountAsync(tenant);
            Case caseDocument = new Case { Subject = "Broken", Description = "It does not start" };

            // The boolean after the case document picks the link target. With false, only the
            // contact id is kept and the account id is dropped, as the asserts further down show.
            ActionCrmResponse onContact = await _connector.Crm.CreateCaseAsync(tenant, false, ConnectorFixture.User, caseDocument, false, contactId, accountId);
            // With true, the account id is kept and the contact id dropped. The extra dictionary
            // is filed in CustomFieldValues under the new case's id.
            ActionCrmResponse onAccount = await _connector.Crm.CreateCaseAsync(tenant, false, ConnectorFixture.User, caseDocument, true, contactId, accountId, new Dictionary<string, string> { ["Severity__c"] = "High" });

            CreateCaseRequest contactCase = _connector.Tenant(tenant).Cases[onContact.RemoteId!];
            CreateCaseRequest accountCase = _connector.Tenant(tenant).Cases[onAccount.RemoteId!];
            Assert.Equal(("Broken", "It does not start", "005OWNER"), (contactCase.Subject, contactCase.Description, contactCase.RemoteOwnerId));
            Assert.Equal((contactId, null), (contactCase.RemoteContactId, contactCase.RemoteAccountId));
            Assert.Equal((null, accountId), (accountCase.RemoteContactId, accountCase.RemoteAccountId));
            Assert.Equal("High", _connector.Tenant(tenant).CustomFieldValues[onAccount.RemoteId!]["Severity__c"]);
        }

        [Fact]
        public async Task CreateOpportunityStoresIt()
        {
            string tenant = ConnectorFixture.NewTenant();
            string contactId = await _connector.CreateContactAsync(tenant);
            string accountId = await _connector.CreateAccountAsync(tenant);
            Opportunity opportunity = new Opportunity { Name = "Renewal", Description = "Two years", Amount = 1250.5m, CloseDate = new DateTime(2027, 1, 31, 0, 0, 0, DateTimeKind.Utc) };

            ActionCrmResponse response = await _connector.Crm.CreateOpportunityAsync(tenant, false, ConnectorFixture.User, opportunity, contactId, accountId);

            CreateOpportunityRequest stored = _connector.Tenant(tenant).Opportunities[response.RemoteId!];
            // The amount given as 1250.5m must come back as the same number, and the close date
            // must come back unchanged.
            Assert.Equal(("Renewal", "Two years", 1250.5, opportunity.CloseDate.Value), (stored.Name, stored.Description, stored.Amount, stored.CloseDate));
            Assert.Equal((contactId, accountId, "005OWNER"), (stored.RemoteContactId, stored.RemoteAccountId, stored.RemoteOwnerId));
        }

        [Fact]
        public async Task CreateBookmarkDefinitionStoresIt()
        {
            string tenant = ConnectorFixture.NewTenant();

            ActionCrmResponse response = await _connector.Crm.CreateBookmarkDefinitionAsync(tenant, "user-1", new CreateBookmarkDefinitionRequest { Name = "Follow up" });

            Assert.Equal("Follow up", _connector.Tenant(tenant).BookmarkDefinitions[response.RemoteId!]);
        }

        [Fact]
        public async Task CreateBookmarkMarksTheObject()
        {
            string tenant = ConnectorFixture.NewTenant();
            // The definition is created first, so the bookmark points at a definition id the
            // connector really issued.
            string definitionId = (await _connector.Crm.CreateBookmarkDefinitionAsync(tenant, "user-1", new CreateBookmarkDefinitionRequest { Name = "Follow up" })).RemoteId!;
            string contactId = await _connector.CreateContactAsync(tenant);

            ActionCrmResponse response = await _connector.Crm.CreateBookmarkAsync(tenant, "user-1", new CreateBookmarkRequest { RemoteBookmarkDefinitionId = definitionId, RemoteObjectId = contactId });

            CreateBookmarkRequest stored = _connector.Tenant(tenant).Bookmarks[response.RemoteId!];
            Assert.Equal((definitionId, contactId), (stored.RemoteBookmarkDefinitionId, stored.RemoteObjectId));
        }
    }
}
