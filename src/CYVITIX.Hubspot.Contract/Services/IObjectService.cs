/*
 * Declares the HubSpot contract for creating cases and opportunities, one request-response call
 * each, with an optional CallContext.
 */
using CYVITIX.Hubspot.Contract.Models.Objects;
using ProtoBuf.Grpc;
using ProtoBuf.Grpc.Configuration;

namespace CYVITIX.Hubspot.Contract.Services
{
    [Service]
    public interface IObjectService
    {
        Task<CreateCaseResponse> CreateCaseAsync(CreateCaseRequest request, CallContext context = default);
        Task<CreateOpportunityResponse> CreateOpportunityAsync(CreateOpportunityRequest request, CallContext context = default);
    }
}
