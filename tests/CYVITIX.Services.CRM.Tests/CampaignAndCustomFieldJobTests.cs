/*
 * Tests that campaign reads, campaign document reads and custom-field calls on ICRMService map the
 * connector's answers into CRM models. The campaign and metadata tests use the fixed tenant "t"
 * and only read data that the fixture seeds into the connector. The custom-field data tests create
 * their own records, so they use a fresh tenant. Paging is checked through PageNumber, PageSize
 * and TotalCount on the responses.
 */
using System.Text;
using CYVITIX.Service.Base.Models.Request;
using CYVITIX.Service.Datastore.Postgres.Enums;
using CYVITIX.Services.CRM.Enums;
using CYVITIX.Services.CRM.Models;
using CYVITIX.Services.CRM.Models.Campaign;
using CYVITIX.Services.CRM.Models.CustomFields;

namespace CYVITIX.Services.CRM.Tests
{
    [Collection("connector")]
    public class CampaignAndCustomFieldJobTests
    {
        private readonly ConnectorFixture _connector;

        public CampaignAndCustomFieldJobTests(ConnectorFixture connector)
        {
            _connector = connector;
        }

        [Fact]
        public async Task GetCandidateCampaignsFindsBySearchTermAPageAtATime()
        {
            // "spring" matches the two seeded campaigns whose names contain "Spring", even though
            // the case differs. So TotalCount is 2, and a page of size 1 holds only the first
            // match, "Spring Launch".
            PagedCrmResponse<CampaignData> response = await _connector.Crm.GetCandidateCampaignsAsync("t", "user-1", new GrpcPagedRequest { PageNumber = 1, PageSize = 1 }, "spring");

            Assert.Equal(new[] { "Spring Launch" }, response.Data!.Select(c => c.Name));
            Assert.Equal(2, response.PaginationData!.TotalCount);
        }

        [Fact]
        public async Task GetCampaignReadsIt()
        {
            ObjectCrmResponse<CampaignData> response = await _connector.Crm.GetCampaignAsync("t", "user-1", "701A");

            Assert.Equal(("701A", "Spring Launch"), (response.Data!.RemoteId, response.Data.Name));
            // Only the date parts are compared, so any time-of-day or DateTimeKind shift during
            // mapping does not fail the test.
            Assert.Equal((new DateTime(2026, 3, 1), new DateTime(2026, 5, 31)), (response.Data.StartDate!.Value.Date, response.Data.EndDate!.Value.Date));
        }

        [Fact]
        public async Task GetCampaignDocumentMetadataListsTheDocuments()
        {
            ListCrmResponse<CampaignDocumentMetadata> response = await _connector.Crm.GetCampaignDocumentMetadataAsync("t", "user-1", "701A");

            // Documents come back in seed order with extension and size. The size of 5 matches the
            // 5 bytes that GetCampaignDocumentContent returns for 069A below.
            Assert.Equal(new[] { ("069A", "Script", 5L, "txt"), ("069B", "Flyer", 5L, "pdf") }, response.Data!.Select(d => (d.RemoteId, d.Name, d.Size, d.FileType!)));
        }

        [Fact]
        public async Task GetCampaignDocumentContentFetchesTheBytes()
        {
            // The content is looked up by document id alone; no campaign id is passed.
            ObjectCrmResponse<byte[]> response = await _connector.Crm.GetCampaignDocumentContentAsync("t", "user-1", "069A");

            Assert.Equal("Hello", Encoding.UTF8.GetString(response.Data!));
        }

        [Fact]
        public async Task GetCampaignMembersListsAPage()
        {
            // Page 2 of size 2 skips (2-1)*2 = 2 of the three seeded members of 701A, which leaves
            // only "003C". TotalCount still counts all three.
            PagedCrmResponse<string> response = await _connector.Crm.GetCampaignMembersAsync("t", "user-1", new GrpcPagedRequest { PageNumber = 2, PageSize = 2 }, "701A");

            Assert.Equal(new[] { "003C" }, response.Data);
            Assert.Equal(3, response.PaginationData!.TotalCount);
        }

        [Fact]
        public async Task GetAllCustomFieldMetadataMapsEveryFieldType()
        {
            // A default GrpcPagedRequest is enough to get all five seeded Opportunity fields.
            // Their seeded FieldType strings map one-to-one onto the CustomFieldType values, in
            // seed order.
            PagedCrmResponse<CRMCustomField> response = await _connector.Crm.GetAllCustomFieldMetadataAsync("t", "user-1", new GrpcPagedRequest(), CRMObjectType.Opportunity);

            Assert.Equal(
                new[] { CustomFieldType.Boolean, CustomFieldType.Text, CustomFieldType.Picklist, CustomFieldType.MultiPicklist, CustomFieldType.Number },
                response.Data!.Select(f => f.FieldType));
            Assert.Equal(new[] { "Won__c", "Note__c", "Stage__c", "Tags__c", "Score__c" }, response.Data!.Select(f => f.RemoteCustomFieldId));
        }

        [Fact]
        public async Task GetCustomFieldMetadataReadsOneDefinition()
        {
            ObjectCrmResponse<CRMCustomField> response = await _connector.Crm.GetCustomFieldMetadataAsync("t", "user-1", CRMObjectType.Contact, "Region__c");

            Assert.Equal(("Region__c", "Region", CustomFieldType.Text, true), (response.Data!.RemoteCustomFieldId, response.Data.Label, response.Data.FieldType, response.Data.IsNullable));
        }

        [Fact]
        public async Task GetCustomFieldDataReadsTheValuesSetAtCreation()
        {
            string tenant = ConnectorFixture.NewTenant();
            // The contact is created straight through ICRMService so that a custom-field
            // dictionary can be passed. That dictionary is exactly what GetCustomFieldData must
            // return.
            string contactId = (await _connector.Crm.CreateContactAsync(tenant, false, "user-1", new Service.Datastore.Postgres.DomainModels.Contact(), null!, null, new Dictionary<string, string> { ["Region__c"] = "EMEA" })).RemoteId!;

            ObjectCrmResponse<Dictionary<string, string>> response = await _connector.Crm.GetCustomFieldDataAsync(tenant, "user-1", CRMObjectType.Contact, contactId);

            Assert.Equal(new Dictionary<string, string> { ["Region__c"] = "EMEA" }, response.Data);
        }

        [Fact]
        public async Task UpdateCustomFieldDataChangesTheValues()
        {
            string tenant = ConnectorFixture.NewTenant();
            string accountId = await _connector.CreateAccountAsync(tenant);

            ActionCrmResponse response = await _connector.Crm.UpdateCustomFieldDataAsync(tenant, "user-1", CRMObjectType.Account, accountId, new Dictionary<string, string> { ["Tier__c"] = "Gold" });

            Assert.True(response.Success);
            // The new value is read back through the service, not from the store, so the read
            // mapping is checked as well.
            Assert.Equal("Gold", (await _connector.Crm.GetCustomFieldDataAsync(tenant, "user-1", CRMObjectType.Account, accountId)).Data!["Tier__c"]);
        }
    }
}
