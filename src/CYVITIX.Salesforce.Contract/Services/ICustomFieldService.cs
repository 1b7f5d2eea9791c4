/*
 * Declares the Salesforce custom field contract for protobuf-net gRPC. It has three reads,
 * covering all definitions for an object type, one definition and one record's values, plus one
 * write of values, each with an optional CallContext.
 */
using CYVITIX.Salesforce.Contract.Models.CustomFields;
using ProtoBuf.Grpc;
using ProtoBuf.Grpc.Configuration;

namespace CYVITIX.Salesforce.Contract.Services
{
    [Service]
    public interface ICustomFieldService
    {
        Task<GetAllCustomFieldMetadataResponse> GetAllCustomFieldMetadataAsync(GetAllCustomFieldMetadataRequest request, CallContext context = default);
        Task<GetCustomFieldMetadataResponse> GetCustomFieldMetadataAsync(GetCustomFieldMetadataRequest request, CallContext context = default);
        Task<GetCustomFieldDataResponse> GetCustomFieldDataAsync(GetCustomFieldDataRequest request, CallContext context = default);
        Task<UpdateCustomFieldsResponse> UpdateCustomFieldsAsync(UpdateCustomFieldsRequest request, CallContext context = default);
    }
}
