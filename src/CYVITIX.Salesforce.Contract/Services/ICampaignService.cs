/*
 * Declares the Salesforce campaign contract for protobuf-net gRPC. Searching candidates and
 * listing members are paged through GrpcPagedRequest. Fetching a campaign, its document metadata
 * and a document's bytes each take a remote id, and CallContext may be omitted.
 */
using CYVITIX.Salesforce.Contract.Models.Campaigns;
using ProtoBuf.Grpc;
using ProtoBuf.Grpc.Configuration;

namespace CYVITIX.Salesforce.Contract.Services
{
    [Service]
    public interface ICampaignService
    {
        Task<GetCandidateCampaignsResponse> GetCandidateCampaignsAsync(GetCandidateCampaignsRequest request, CallContext context = default);
        Task<GetCampaignResponse> GetCampaignAsync(GetCampaignRequest request, CallContext context = default);
        Task<GetCampaignDocumentsMetadataResponse> GetCampaignDocumentsMetadataAsync(GetCampaignDocumentsMetadataRequest request, CallContext context = default);
        Task<GetCampaignDocumentContentResponse> GetCampaignDocumentContentAsync(GetCampaignDocumentContentRequest request, CallContext context = default);
        Task<GetCampaignMembersResponse> GetCampaignMembersAsync(GetCampaignMembersRequest request, CallContext context = default);
    }
}
