/*
 * Opportunity record: optional remote id, name, description, decimal amount and close date, each
 * null when unset.
 */
namespace CYVITIX.Service.Datastore.Postgres.DomainModels
{
    public class Opportunity
    {
        public string? RemoteId { get; set; }
        public string? Name { get; set; }
        public string? Description { get; set; }
        public decimal? Amount { get; set; }
        public DateTime? CloseDate { get; set; }
    }
}
