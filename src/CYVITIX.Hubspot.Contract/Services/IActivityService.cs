/*
 * Declares the HubSpot activity contract for protobuf-net gRPC: creating and updating call
 * activities, and creating email activities. Each is one request and one response, with an
 * optional CallContext.
 */
using CYVITIX.Hubspot.Contract.Models.Activities;
using ProtoBuf.Grpc;
using ProtoBuf.Grpc.Configuration;

namespace CYVITIX.Hubspot.Contract.Services
{
    [Service]
    public interface IActivityService
    {
        Task<CreateCallActivityResponse> CreateCallActivityAsync(CreateCallActivityRequest request, CallContext context = default);
        Task<UpdateCallActivityResponse> UpdateCallActivityAsync(UpdateCallActivityRequest request, CallContext context = default);
        Task<CreateEmailActivityResponse> CreateEmailActivityAsync(CreateEmailActivityRequest request, CallContext context = default);
    }
}
