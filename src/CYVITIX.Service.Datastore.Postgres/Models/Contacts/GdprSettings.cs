/*
 * Call and email consent values, kept as optional strings.
 */
namespace CYVITIX.Service.Datastore.Postgres.Models.Contacts
{
    public class GdprSettings
    {
        public string? CallConsent { get; set; }
        public string? EmailConsent { get; set; }
    }
}
