/*
 * Kinds of contact record: Lead (zero, the default) or Contact.
 */
namespace CYVITIX.Service.Datastore.Postgres.Enums
{
    public enum ContactType
    {
        Lead,
        Contact
    }
}
