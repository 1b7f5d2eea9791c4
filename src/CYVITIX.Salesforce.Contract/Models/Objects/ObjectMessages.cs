/*
 * Carries Salesforce case, opportunity and bookmark creation. Case and opportunity requests link
 * an account, a contact and an owner by optional remote ids, and they can carry custom field
 * values and an optional UserId. CreateBookmarkRequest names a bookmark definition by
 * RemoteBookmarkDefinitionId alongside the RemoteObjectId being bookmarked. Every response returns
 * the new RemoteId.
 */
using CYVITIX.Service.Base.Models.Responses;

namespace CYVITIX.Salesforce.Contract.Models.Objects
{
    public class CreateCaseRequest
    {
        public string? Subject { get; set; }
        public string? Description { get; set; }
        public bool LinkToAccount { get; set; }
        public string? RemoteAccountId { get; set; }
        public string? RemoteContactId { get; set; }
        public string? RemoteOwnerId { get; set; }
        public string? UserId { get; set; }
        public Dictionary<string, string>? CustomFields { get; set; }
        public bool IsPackageInstall { get; set; }
    }

    public class CreateCaseResponse : GrpcResponse
    {
        public string? RemoteId { get; set; }
    }

    public class CreateOpportunityRequest
    {
        public string? OpportunityId { get; set; }
        public string? Name { get; set; }
        public string? Description { get; set; }
        public double Amount { get; set; }
        /// <summary>
        /// Non-nullable, so an unset close date is DateTime.MinValue and an unset Amount is 0.
        /// </summary>
        public DateTime CloseDate { get; set; }
        public string? RemoteAccountId { get; set; }
        public string? RemoteContactId { get; set; }
        public string? RemoteOwnerId { get; set; }
        public string? UserId { get; set; }
        public Dictionary<string, string>? CustomFields { get; set; }
        public bool IsPackageInstall { get; set; }
    }

    public class CreateOpportunityResponse : GrpcResponse
    {
        public string? RemoteId { get; set; }
    }

    /// <summary>
    /// Unlike the case and opportunity requests, the bookmark messages carry no UserId or
    /// CustomFields.
    /// </summary>
    public class CreateBookmarkDefinitionRequest
    {
        public string Name { get; set; } = string.Empty;
    }

    public class CreateBookmarkDefinitionResponse : GrpcResponse
    {
        public string? RemoteId { get; set; }
    }

    public class CreateBookmarkRequest
    {
        public string RemoteBookmarkDefinitionId { get; set; } = string.Empty;
        public string RemoteObjectId { get; set; } = string.Empty;
    }

    public class CreateBookmarkResponse : GrpcResponse
    {
        public string? RemoteId { get; set; }
    }
}
