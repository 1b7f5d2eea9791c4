/*
 * Carries the Salesforce custom field calls: listing field definitions for an object type,
 * fetching one definition by RemotePropertyName, reading one record's field values and writing new
 * ones. Definitions travel as CustomField, and values travel as string-to-string dictionaries in
 * both directions. CRMObjectType chooses the kind of record in every request.
 */
using CYVITIX.Salesforce.Contract.Enums;
using CYVITIX.Service.Base.Models.Request;
using CYVITIX.Service.Base.Models.Responses;

namespace CYVITIX.Salesforce.Contract.Models.CustomFields
{
    public class CustomField
    {
        public string RemoteCustomFieldId { get; set; } = string.Empty;
        public string Label { get; set; } = string.Empty;
        public CustomFieldType FieldType { get; set; }
        public bool IsNullable { get; set; }
    }

    /// <summary>
    /// One picklist option, with its label, stored value and a flag marking the default choice.
    /// </summary>
    public class CustomPicklistField
    {
        public string RemoteId { get; set; } = string.Empty;
        public string Label { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
        public bool IsDefaultValue { get; set; }
    }

    public class GetAllCustomFieldMetadataRequest
    {
        public GetAllCustomFieldMetadataRequest(string? userId, GrpcPagedRequest pagedRequest, CRMObjectType objectType)
        {
            UserId = userId;
            PagedRequest = pagedRequest;
            ObjectType = objectType;
        }

        public string? UserId { get; set; }
        public GrpcPagedRequest PagedRequest { get; set; }
        public CRMObjectType ObjectType { get; set; }
    }

    public class GetAllCustomFieldMetadataResponse : GrpcResponse
    {
        /// <summary>
        /// Only the CustomField array comes back. Unlike the paged campaign responses, this one
        /// carries no PaginationData, so callers cannot read a total count from it.
        /// </summary>
        public CustomField[] Data { get; set; } = Array.Empty<CustomField>();
    }

    public class GetCustomFieldMetadataRequest
    {
        public string RemotePropertyName { get; set; } = string.Empty;
        public CRMObjectType ObjectType { get; set; }
        public string? UserId { get; set; }
    }

    public class GetCustomFieldMetadataResponse : GrpcResponse
    {
        public CustomField? Data { get; set; }
    }

    public class GetCustomFieldDataRequest
    {
        public string RemoteObjectId { get; set; } = string.Empty;
        public CRMObjectType ObjectType { get; set; }
        public string? UserId { get; set; }
    }

    public class GetCustomFieldDataResponse : GrpcResponse
    {
        /// <summary>
        /// Nullable, so a missing result differs from an empty dictionary.
        /// </summary>
        public Dictionary<string, string>? Data { get; set; }
    }

    public class UpdateCustomFieldsRequest
    {
        /// <summary>
        /// The constructor requires the record id, object type and value map; userId is also a
        /// parameter but may be null.
        /// </summary>
        public UpdateCustomFieldsRequest(string remoteObjectId, CRMObjectType objectType, Dictionary<string, string> customFields, string? userId)
        {
            RemoteObjectId = remoteObjectId;
            ObjectType = objectType;
            CustomFields = customFields;
            UserId = userId;
        }

        public string RemoteObjectId { get; set; }
        public CRMObjectType ObjectType { get; set; }
        public Dictionary<string, string> CustomFields { get; set; }
        public string? UserId { get; set; }
    }

    public class UpdateCustomFieldsResponse : GrpcResponse
    {
    }
}
