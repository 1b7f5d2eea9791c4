/*
 * Carries HubSpot case and opportunity creation. Both requests can point at an account, a contact
 * and an owner through optional remote ids, and both responses return the new RemoteId.
 */
using CYVITIX.Hubspot.Contract.Enums;
using CYVITIX.Service.Base.Models.Responses;

namespace CYVITIX.Hubspot.Contract.Models.Objects
{
    public class CreateCaseRequest
    {
        public CaseStatus Status { get; set; }
        public string? Subject { get; set; }
        public string? Description { get; set; }
        public bool LinkToAccount { get; set; }
        public string? RemoteAccountId { get; set; }
        public string? RemoteContactId { get; set; }
        public string? RemoteOwnerId { get; set; }
    }

    public class CreateCaseResponse : GrpcResponse
    {
        public string? RemoteId { get; set; }
    }

    public class CreateOpportunityRequest
    {
        public string? Name { get; set; }
        public string? Description { get; set; }
        public double Amount { get; set; }
        /// <summary>
        /// Non-nullable, so a request that never sets CloseDate carries DateTime.MinValue; Amount
        /// likewise defaults to 0.
        /// </summary>
        public DateTime CloseDate { get; set; }
        public string? RemoteAccountId { get; set; }
        public string? RemoteContactId { get; set; }
        public string? RemoteOwnerId { get; set; }
    }

    public class CreateOpportunityResponse : GrpcResponse
    {
        public string? RemoteId { get; set; }
    }
}
