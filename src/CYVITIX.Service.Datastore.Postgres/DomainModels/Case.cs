/*
 * Case record with optional subject and description text.
 */
namespace CYVITIX.Service.Datastore.Postgres.DomainModels
{
    public class Case
    {
        public string? Subject { get; set; }
        public string? Description { get; set; }
    }
}
