/*
 * Plain data holder for a CRM account: the remote identifier and name default to empty strings,
 * while website, phone, industry and address stay null when unknown.
 */
using CYVITIX.Service.Datastore.Postgres.Models;
using CYVITIX.Service.Datastore.Postgres.Models.Contacts;

namespace CYVITIX.Services.CRM.Models.Accounts
{

    public class CRMAccountData
    {
        public string RemoteId { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string? Website { get; set; }
        public string? Phone { get; set; }
        public string? Industry { get; set; }
        public AddressInformation? AddressInformation { get; set; }
    }
}
