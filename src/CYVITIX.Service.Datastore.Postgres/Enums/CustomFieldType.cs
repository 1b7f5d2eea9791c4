/*
 * Value kinds a custom field may hold; Boolean is the default.
 */
namespace CYVITIX.Service.Datastore.Postgres.Enums
{
    public enum CustomFieldType
    {
        Boolean,
        Text,
        Picklist,
        MultiPicklist,
        Number
    }
}
