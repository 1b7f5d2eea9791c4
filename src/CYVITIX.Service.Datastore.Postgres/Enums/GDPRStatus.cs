/*
 * GDPR state with a single member, Consented, which is also the default.
 */
namespace CYVITIX.Service.Datastore.Postgres.Enums
{
    public enum GDPRStatus
    {
        Consented
    }
}
