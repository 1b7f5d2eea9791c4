/*
 * Format of an email body, HTML or plain text; Html is the default.
 */
namespace CYVITIX.Service.Datastore.Postgres.Enums
{
    public enum EmailBodyType
    {
        Html,
        Text
    }
}
