/*
 * Messages for creating, reading, listing and deleting accounts, plus AccountData, the account
 * shape that the get and list responses return. Every response derives from GrpcResponse and so
 * carries its Error member. Get and delete take the RemoteId in their constructor, and list takes
 * a GrpcPagedRequest, so none of them can be built without it. The list response pairs one page
 * with PaginationData. UserId is optional on all four requests.
 */
using CYVITIX.Service.Base.Models;
using CYVITIX.Service.Base.Models.Request;
using CYVITIX.Service.Base.Models.Responses;

namespace CYVITIX.Salesforce.Contract.Models.Accounts
{
    public class AccountData
    {
        /// <summary>
        /// Defaults to an empty string, unlike the nullable members below, so a new instance never
        /// holds null here.
        /// </summary>
        public string RemoteId { get; set; } = string.Empty;
        public string? Name { get; set; }
        public string? Website { get; set; }
        public string? Phone { get; set; }
        public string? Industry { get; set; }
        public AddressInformationData? AddressInformation { get; set; }
    }

    public class CreateAccountRequest
    {
        public string? RemoteId { get; set; }
        public string Name { get; set; } = string.Empty;
        public string? Website { get; set; }
        public string? Phone { get; set; }
        public string? Industry { get; set; }
        public AddressInformationData? AddressInformation { get; set; }
        public string? UserId { get; set; }
        public bool IsPackageInstall { get; set; }
        public Dictionary<string, string>? CustomFields { get; set; }
    }

    public class CreateAccountResponse : GrpcResponse
    {
        public string? RemoteId { get; set; }
    }

    public class GetAccountRequest
    {
        public GetAccountRequest(string remoteId)
        {
            RemoteId = remoteId;
        }

        public string RemoteId { get; set; }
        public string? UserId { get; set; }
    }

    public class GetAccountResponse : GrpcResponse
    {
        public AccountData? Data { get; set; }
    }

    public class ListAccountsRequest
    {
        public ListAccountsRequest(GrpcPagedRequest pagedRequest)
        {
            PagedRequest = pagedRequest;
        }

        public GrpcPagedRequest PagedRequest { get; set; }
        public string? UserId { get; set; }
    }

    public class ListAccountsResponse : GrpcResponse
    {
        /// <summary>
        /// Starts as an empty array, so a response with no accounts still holds an array rather
        /// than null.
        /// </summary>
        public AccountData[] Data { get; set; } = Array.Empty<AccountData>();
        public PaginationData? Pagination { get; set; }
    }

    public class DeleteAccountRequest
    {
        public DeleteAccountRequest(string remoteId)
        {
            RemoteId = remoteId;
        }

        public string RemoteId { get; set; }
        public string? UserId { get; set; }
    }

    public class DeleteAccountResponse : GrpcResponse
    {
    }
}
