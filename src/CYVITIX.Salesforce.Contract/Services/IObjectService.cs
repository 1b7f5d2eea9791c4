/*
 * Declares a code-first gRPC contract of four calls, each creating one object (a case, an
 * opportunity, a bookmark definition or a bookmark) and answering with its own response type; the
 * CallContext argument may be omitted.
 */
using CYVITIX.Salesforce.Contract.Models.Objects;
using ProtoBuf.Grpc;
using ProtoBuf.Grpc.Configuration;

namespace CYVITIX.Salesforce.Contract.Services
{
    [Service]
    public interface IObjectService
    {
        Task<CreateCaseResponse> CreateCaseAsync(CreateCaseRequest request, CallContext context = default);
        Task<CreateOpportunityResponse> CreateOpportunityAsync(CreateOpportunityRequest request, CallContext context = default);
        Task<CreateBookmarkDefinitionResponse> CreateBookmarkDefinitionAsync(CreateBookmarkDefinitionRequest request, CallContext context = default);
        Task<CreateBookmarkResponse> CreateBookmarkAsync(CreateBookmarkRequest request, CallContext context = default);
    }
}
