/*
 * Describes a remote custom field by its type, label and nullability, with pick list values
 * grouped by key and starting as an empty dictionary.
 */
using CYVITIX.Service.Datastore.Postgres.Enums;

namespace CYVITIX.Services.CRM.Models.CustomFields
{
    public class CRMCustomField
    {
        public string RemoteCustomFieldId { get; set; } = string.Empty;
        public CustomFieldType FieldType { get; set; }
        public string Label { get; set; } = string.Empty;
        public bool IsNullable { get; set; }
        public Dictionary<string, List<string>> PickListValues { get; set; } = new();
    }
}
