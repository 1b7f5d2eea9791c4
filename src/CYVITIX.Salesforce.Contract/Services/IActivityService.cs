/*
 * Declares the Salesforce activity contract, which offers only email activity creation as one gRPC
 * call.
 */
using CYVITIX.Salesforce.Contract.Models.Activities;
using ProtoBuf.Grpc;
using ProtoBuf.Grpc.Configuration;

namespace CYVITIX.Salesforce.Contract.Services
{
    [Service]
    public interface IActivityService
    {
        Task<CreateEmailActivityResponse> CreateEmailActivityAsync(CreateEmailActivityRequest request, CallContext context = default);
    }
}
