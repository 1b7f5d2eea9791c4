/*
 * Tests contact and account create, update, read, list and delete through ICRMService. Writes are
 * checked against the StoredContact and account data the connector keeps per tenant, while reads
 * and lists are checked through the service's own responses. The asserts pin down how the CRM
 * domain models map to the connector contract: the contact type enum, GDPR settings, address
 * fields, the account and company arguments, and custom fields, which are filed apart from the
 * record. Each test uses a new tenant, so counts and emptiness checks cover only its own records.
 */
using CYVITIX.Salesforce.Connector;
using CYVITIX.Service.Base.Models.Request;
using CYVITIX.Service.Datastore.Postgres.DomainModels;
using CYVITIX.Service.Datastore.Postgres.Enums;
using CYVITIX.Service.Datastore.Postgres.Models.Contacts;
using CYVITIX.Services.CRM.Models;
using CYVITIX.Services.CRM.Models.Accounts;
using CYVITIX.Services.CRM.Models.Contacts;
using SF = CYVITIX.Salesforce.Contract.Enums;

namespace CYVITIX.Services.CRM.Tests
{
    [Collection("connector")]
    public class ContactAndAccountJobTests
    {
        private readonly ConnectorFixture _connector;

        public ContactAndAccountJobTests(ConnectorFixture connector)
        {
            _connector = connector;
        }

        [Fact]
        public async Task CreateContactSendsTheWholeRecord()
        {
            string tenant = ConnectorFixture.NewTenant();
            Contact contact = new Contact
            {
                ContactType = ContactType.Lead, Title = "Dr", FirstName = "Ada", LastName = "Lovelace", JobTitle = "Analyst",
                Email = "ada@acme.example", Phone = "+44 1", MobilePhone = "+44 2",
                AddressInformation = new AddressInformation { Street = "1 Main St", City = "London", Country = "UK", PostalCode = "N1" },
                GdprSettings = new GdprSettings { CallConsent = "Consented", EmailConsent = "Declined" }
            };

            // The true flag ends up as IsPackageInstall. The account id and company name arguments
            // become RemoteAccountId and Company on the stored record, and the user id becomes
            // UserId.
            ActionCrmResponse response = await _connector.Crm.CreateContactAsync(tenant, true, "user-1", contact, "001ACME", "Acme", new Dictionary<string, string> { ["Region__c"] = "EMEA" });

            Assert.True(response.Success);
            StoredContact stored = _connector.Tenant(tenant).Contacts[response.RemoteId!];
            Assert.Equal(("Dr", "Ada", "Lovelace", "Analyst"), (stored.Data.Title, stored.Data.FirstName, stored.Data.LastName, stored.Data.JobTitle));
            Assert.Equal(("ada@acme.example", "+44 1", "+44 2"), (stored.Data.Email, stored.Data.Phone, stored.Data.MobilePhone));
            Assert.Equal(("1 Main St", "London", "UK", "N1"), (stored.Data.AddressInformation!.Street, stored.Data.AddressInformation.City, stored.Data.AddressInformation.Country, stored.Data.AddressInformation.PostalCode));
            Assert.Equal(("001ACME", "Acme", "user-1", true), (stored.Data.RemoteAccountId, stored.Data.Company, stored.Data.UserId, stored.Data.IsPackageInstall));
            // Lead in the domain enum must be stored as Lead in the contract enum.
            Assert.Equal(SF.ContactType.Lead, stored.Data.ContactType);
            // Custom fields are not kept on the contact; they sit in CustomFieldValues under the
            // contact's remote id.
            Assert.Equal("EMEA", _connector.Tenant(tenant).CustomFieldValues[response.RemoteId!]["Region__c"]);
        }

        [Fact]
        public async Task UpdateContactReplacesTheRecord()
        {
            string tenant = ConnectorFixture.NewTenant();
            string remoteId = await _connector.CreateContactAsync(tenant);
            // The update finds its target only through RemoteId. Fields left unset here are not
            // asserted.
            Contact contact = new Contact { RemoteId = remoteId, FirstName = "Ada", LastName = "King", Email = "ada@king.example" };

            // The company name for the update comes from the last argument, not from the contact.
            ActionCrmResponse response = await _connector.Crm.UpdateContactAsync(tenant, false, "user-1", contact, "001ACME", "King Ltd");

            Assert.Equal(remoteId, response.RemoteId);
            StoredContact stored = _connector.Tenant(tenant).Contacts[remoteId];
            Assert.Equal(("King", "ada@king.example", "King Ltd"), (stored.Data.LastName, stored.Data.Email, stored.Data.Company));
        }

        [Fact]
        public async Task UpdateContactTypeTurnsALeadIntoAContact()
        {
            string tenant = ConnectorFixture.NewTenant();
            // The contact starts out as a Lead so that the type change has something to switch.
            string remoteId = await _connector.CreateContactAsync(tenant, ContactType.Lead);

            ActionCrmResponse response = await _connector.Crm.UpdateContactTypeAsync(tenant, false, "user-1", new Contact { RemoteId = remoteId, ContactType = ContactType.Contact }, null!);

            Assert.True(response.Success);
            Assert.Equal(SF.ContactType.Contact, _connector.Tenant(tenant).Contacts[remoteId].Data.ContactType);
        }

        [Fact]
        public async Task UpdateContactGdprSetsTheConsents()
        {
            string tenant = ConnectorFixture.NewTenant();
            string remoteId = await _connector.CreateContactAsync(tenant);

            // This path takes boolean GDPRSettingsData, unlike create, which reads status strings
            // from GdprSettings.
            ActionCrmResponse response = await _connector.Crm.UpdateContactGdprAsync(tenant, false, "user-1", remoteId, ContactType.Contact, new GDPRSettingsData { CallConsented = true, EmailConsented = true });

            Assert.True(response.Success);
            StoredContact stored = _connector.Tenant(tenant).Contacts[remoteId];
            Assert.True(stored.Data.CallConsented && stored.Data.EmailConsented);
        }

        [Fact]
        public async Task UpsertContactNoteReplacesTheNoteOfTheSameTitle()
        {
            string tenant = ConnectorFixture.NewTenant();
            Contact contact = new Contact { RemoteId = await _connector.CreateContactAsync(tenant) };

            await _connector.Crm.UpsertContactNoteAsync(tenant, "user-1", contact, new Note { Title = "Call", PlainText = "first" });
            // The second upsert uses the same title, so it overwrites the first. Notes stays a
            // single "Call" entry whose value is the MarkdownText, not the PlainText of the same
            // note. The response carries the contact's id, not a note id.
            ActionCrmResponse response = await _connector.Crm.UpsertContactNoteAsync(tenant, "user-1", contact, new Note { Title = "Call", PlainText = "plain", MarkdownText = "**second**" });

            Assert.Equal(contact.RemoteId, response.RemoteId);
            Assert.Equal(new Dictionary<string, string?> { ["Call"] = "**second**" }, _connector.Tenant(tenant).Contacts[contact.RemoteId!].Notes);
        }

        [Fact]
        public async Task DeleteContactRemovesIt()
        {
            string tenant = ConnectorFixture.NewTenant();
            string remoteId = await _connector.CreateContactAsync(tenant);

            ActionCrmResponse response = await _connector.Crm.DeleteContactAsync(tenant, "user-1", remoteId, ContactType.Contact);

            Assert.Equal(remoteId, response.RemoteId);
            // The tenant held only this one contact, so an empty collection shows the contact was
            // removed.
            Assert.Empty(_connector.Tenant(tenant).Contacts);
        }

        [Fact]
        public async Task CreateAccountStoresIt()
        {
            string tenant = ConnectorFixture.NewTenant();
            CRMAccountData account = new CRMAccountData { Name = "Acme", Website = "https://acme.example", Phone = "+44 3", Industry = "Retail" };

            // Custom fields passed on create are filed under the new account's id.
            ActionCrmResponse response = await _connector.Crm.CreateAccountAsync(tenant, false, "user-1", account, new Dictionary<string, string> { ["Tier__c"] = "Silver" });

            Assert.True(response.Success);
            Salesforce.Contract.Models.Accounts.AccountData stored = _connector.Tenant(tenant).Accounts[response.RemoteId!];
            Assert.Equal(("Acme", "https://acme.example", "+44 3", "Retail"), (stored.Name, stored.Website, stored.Phone, stored.Industry));
            Assert.Equal("Silver", _connector.Tenant(tenant).CustomFieldValues[response.RemoteId!]["Tier__c"]);
        }

        [Fact]
        public async Task UpdateAccountChangesIt()
        {
            string tenant = ConnectorFixture.NewTenant();
            string remoteId = await _connector.CreateAccountAsync(tenant);

            // Name, Industry and custom fields are all changed in one call; the response returns
            // the same remote id.
            ActionCrmResponse response = await _connector.Crm.UpdateAccountAsync(tenant, false, "user-1", remoteId, new CRMAccountData { Name = "Acme Group", Industry = "Energy" }, new Dictionary<string, string> { ["Tier__c"] = "Gold" });

            Assert.Equal(remoteId, response.RemoteId);
            Assert.Equal("Gold", _connector.Tenant(tenant).CustomFieldValues[remoteId]["Tier__c"]);
            Assert.Equal(("Acme Group", "Energy"), (_connector.Tenant(tenant).Accounts[remoteId].Name, _connector.Tenant(tenant).Accounts[remoteId].Industry));
        }

        [Fact]
        public async Task GetAccountReadsItBack()
        {
            string tenant = ConnectorFixture.NewTenant();
            CRMAccountData account = new CRMAccountData
            {
                Name = "Acme", Website = "https://acme.example", Phone = "+44 3", Industry = "Retail",
                AddressInformation = new AddressInformation { Street = "1 Main St", City = "Leeds", Country = "UK", PostalCode = "LS1" }
            };
            // Created with an address, so the read-back can check that the nested address fields
            // map too.
            string remoteId = (await _connector.Crm.CreateAccountAsync(tenant, false, "user-1", account, new Dictionary<string, string>())).RemoteId!;

            ObjectCrmResponse<CRMAccountData> response = await _connector.Crm.GetAccountAsync(tenant, "user-1", remoteId);

            CRMAccountData data = response.Data!;
            Assert.Equal((remoteId, "Acme", "https://acme.example", "+44 3", "Retail"), (data.RemoteId, data.Name, data.Website, data.Phone, data.Industry));
            Assert.Equal(("1 Main St", "Leeds", "UK", "LS1"), (data.AddressInformation!.Street, data.AddressInformation.City, data.AddressInformation.Country, data.AddressInformation.PostalCode));
        }

        [Fact]
        public async Task ListAccountReturnsTheRequestedPage()
        {
            string tenant = ConnectorFixture.NewTenant();
            // Three accounts are created in order A, B, C; the paging assert below depends on the
            // list keeping that order.
            foreach (string name in new[] { "A", "B", "C" })
            {
                await _connector.CreateAccountAsync(tenant, name);
            }

            // Page 2 of size 2 skips (2-1)*2 = 2 accounts, leaving only "C". PaginationData echoes
            // the requested page number and size, and TotalCount still counts all 3.
            PagedCrmResponse<CRMAccountData> response = await _connector.Crm.ListAccountAsync(tenant, "user-1", new GrpcPagedRequest { PageNumber = 2, PageSize = 2 });

            Assert.Equal(new[] { "C" }, response.Data!.Select(a => a.Name));
            Assert.Equal((2, 2, 3), (response.PaginationData!.PageNumber, response.PaginationData.PageSize, response.PaginationData.TotalCount));
        }

        [Fact]
        public async Task DeleteAccountRemovesIt()
        {
            string tenant = ConnectorFixture.NewTenant();
            string remoteId = await _connector.CreateAccountAsync(tenant);

            ActionCrmResponse response = await _connector.Crm.DeleteAccountAsync(tenant, "user-1", remoteId);

            Assert.Equal(remoteId, response.RemoteId);
            // Reading a deleted account does not throw; it gives a response whose Success is
            // false.
            Assert.False((await _connector.Crm.GetAccountAsync(tenant, "user-1", remoteId)).Success);
        }
    }
}
