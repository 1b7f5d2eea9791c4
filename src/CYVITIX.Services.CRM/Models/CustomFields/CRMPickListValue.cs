/*
 * One pick list option, with its remote identifier, label, stored value and default flag.
 */
namespace CYVITIX.Services.CRM.Models.CustomFields
{
    public class CRMPickListValue
    {
        public string RemoteId { get; set; } = string.Empty;
        public string Label { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
        public bool IsDefaultValue { get; set; }
    }
}
