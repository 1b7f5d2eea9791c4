/*
 * Campaign record holding only an optional name.
 */
namespace CYVITIX.Service.Datastore.Postgres.DomainModels
{
    public class Campaign
    {
        public string? Name { get; set; }
    }
}
