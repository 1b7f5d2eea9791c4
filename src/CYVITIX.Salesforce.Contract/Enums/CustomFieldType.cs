/*
 * Value kind of a custom field, held in CustomField.FieldType; Boolean, the first member, is the
 * default.
 */
namespace CYVITIX.Salesforce.Contract.Enums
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
