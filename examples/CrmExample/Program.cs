// Does a host's part: configuration from the command line (the connector's address), CRMModule registered
// through ServiceRegister, ConfigureCrmResolver, then a few calls of ICRMService. Usage:
//   dotnet run --project examples/CrmExample -- --SalesforceConnector http://127.0.0.1:5080
using CYVITIX.Service.Base.Models.Request;
using CYVITIX.Service.Datastore.Postgres.DomainModels;
using CYVITIX.Service.Datastore.Postgres.Enums;
using CYVITIX.Services.CRM;
using CYVITIX.Services.CRM.Models;
using CYVITIX.Services.CRM.Models.Accounts;
using CYVITIX.Services.CRM.Models.Campaign;
using CYVITIX.Services.CRM.Models.Extensions;
using CYVITIX.Services.CRM.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using ServiceRegister;

IConfiguration configuration = new ConfigurationBuilder().AddCommandLine(args).Build();
ServiceCollection services = new ServiceCollection();
// Registered under IConfiguration, the variable's declared type, which is the type the
// Discoverable service constructors take.
services.AddSingleton(configuration);
services.RegisterModule<CRMModule>();
// Both registrations have to happen before BuildServiceProvider, because a provider built from the
// collection does not pick up services added to it later.
services.ConfigureCrmResolver();
// GetRequiredService throws instead of returning null when nothing is registered for ICRMService,
// so a missing registration stops the example here.
ICRMService crm = services.BuildServiceProvider().GetRequiredService<ICRMService>();

const string tenantCode = "example";
const string userId = "example-user";

CRMAccountData accountData = new CRMAccountData { Name = "Acme", Website = "https://acme.example", Phone = "+44 20 7946 0000", Industry = "Manufacturing" };
ActionCrmResponse account = await crm.CreateAccountAsync(tenantCode, false, userId, accountData, new Dictionary<string, string>()).ConfigureAwait(false);
Print("Create account", account);

Contact contact = new Contact { ContactType = ContactType.Contact, FirstName = "Ada", LastName = "Lovelace", Email = "ada@acme.example" };
// If account creation failed, RemoteId is null and an empty string is passed instead, so the
// contact call still runs and reports its own result.
ActionCrmResponse createdContact = await crm.CreateContactAsync(tenantCode, false, userId, contact, account.RemoteId ?? string.Empty, "Acme").ConfigureAwait(false);
Print("Create contact", createdContact);
// Copies the connector's id onto the local Contact, so the object handed to UpsertContactNoteAsync
// carries the created record's RemoteId.
contact.RemoteId = createdContact.RemoteId;

Note note = new Note { Title = "First call", PlainText = "Interested in the spring offer." };
Print("Add note", await crm.UpsertContactNoteAsync(tenantCode, userId, contact, note).ConfigureAwait(false));

ObjectCrmResponse<CRMAccountData> fetched = await crm.GetAccountAsync(tenantCode, userId, account.RemoteId ?? string.Empty).ConfigureAwait(false);
Console.WriteLine(fetched.Success ? $"Get account: {fetched.Data?.Name}, {fetched.Data?.Website}, {fetched.Data?.Phone}" : $"Get account: {fetched.Exception?.Message}");

PagedCrmResponse<CRMAccountData> accounts = await crm.ListAccountAsync(tenantCode, userId, new GrpcPagedRequest { PageNumber = 1, PageSize = 10 }).ConfigureAwait(false);
// Joins the names on this page with commas and adds the connector's total; with PageSize 10 and 37
// accounts overall, ten names print followed by "(37 in all)".
Console.WriteLine(accounts.Success ? $"List accounts: {string.Join(", ", accounts.Data!.Select(a => a.Name))} ({accounts.PaginationData?.TotalCount} in all)" : $"List accounts: {accounts.Exception?.Message}");

PagedCrmResponse<CampaignData> campaigns = await crm.GetCandidateCampaignsAsync(tenantCode, userId, new GrpcPagedRequest { PageNumber = 1, PageSize = 10 }, "spring").ConfigureAwait(false);
Console.WriteLine(campaigns.Success ? $"Candidate campaigns: {string.Join(", ", campaigns.Data!.Select(c => $"{c.RemoteId} {c.Name}"))}" : $"Candidate campaigns: {campaigns.Exception?.Message}");

// Shared output for the create and note calls: the new RemoteId on success, otherwise the
// exception message, which prints as empty when Exception is null.
static void Print(string what, ActionCrmResponse response)
{
    Console.WriteLine(response.Success ? $"{what}: {response.RemoteId}" : $"{what}: {response.Exception?.Message}");
}
