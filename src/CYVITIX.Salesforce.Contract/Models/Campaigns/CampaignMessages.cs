/*
 * Carries the Salesforce campaign calls: searching candidate campaigns, fetching one campaign,
 * listing its documents' metadata, downloading one document's content and paging through its
 * members. The search and members requests take a GrpcPagedRequest in their constructors, and
 * their responses return a data array with optional PaginationData. The other requests name a
 * single campaign or document by remote id. Every request can carry an optional UserId.
 */
using CYVITIX.Service.Base.Models;
using CYVITIX.Service.Base.Models.Request;
using CYVITIX.Service.Base.Models.Responses;

namespace CYVITIX.Salesforce.Contract.Models.Campaigns
{
    public class CampaignData
    {
        public string RemoteId { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Both dates are nullable, so a campaign without a start or end date is told apart from
        /// one dated DateTime.MinValue.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }

    public class CampaignDocumentMetadata
    {
        public string RemoteId { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public long Size { get; set; }
        public string? FileType { get; set; }
    }

    public class GetCandidateCampaignsRequest
    {
        public GetCandidateCampaignsRequest(GrpcPagedRequest pagedRequest)
        {
            PagedRequest = pagedRequest;
        }

        public GrpcPagedRequest PagedRequest { get; set; }
        public string? UserId { get; set; }
        public string? SeachTerm { get; set; }
    }

    public class GetCandidateCampaignsResponse : GrpcResponse
    {
        public CampaignData[] Data { get; set; } = Array.Empty<CampaignData>();
        public PaginationData? Pagination { get; set; }
    }

    public class GetCampaignRequest
    {
        public GetCampaignRequest(string remoteCampaignId)
        {
            RemoteCampaignId = remoteCampaignId;
        }

        public string RemoteCampaignId { get; set; }
        public string? UserId { get; set; }
    }

    public class GetCampaignResponse : GrpcResponse
    {
        public CampaignData? Data { get; set; }
    }

    public class GetCampaignDocumentsMetadataRequest
    {
        public string RemoteCampaignId { get; set; } = string.Empty;
        public string? UserId { get; set; }
    }

    public class GetCampaignDocumentsMetadataResponse : GrpcResponse
    {
        public CampaignDocumentMetadata[] Data { get; set; } = Array.Empty<CampaignDocumentMetadata>();
    }

    public class GetCampaignDocumentContentRequest
    {
        public string RemoteDocumentId { get; set; } = string.Empty;
        public string? UserId { get; set; }
    }

    public class GetCampaignDocumentContentResponse : GrpcResponse
    {
        /// <summary>
        /// Nullable raw bytes, so callers check for null before reading the content.
        /// </summary>
        public byte[]? Data { get; set; }
    }

    public class GetCampaignMembersRequest
    {
        public GetCampaignMembersRequest(GrpcPagedRequest pagedRequest)
        {
            PagedRequest = pagedRequest;
        }

        public GrpcPagedRequest PagedRequest { get; set; }
        public string RemoteCampaignId { get; set; } = string.Empty;
        public string? UserId { get; set; }
    }

    public class GetCampaignMembersResponse : GrpcResponse
    {
        /// <summary>
        /// Members come back as a plain string array that defaults to empty, with paging reported
        /// in Pagination.
        /// </summary>
        public string[] Data { get; set; } = Array.Empty<string>();
        public PaginationData? Pagination { get; set; }
    }
}
