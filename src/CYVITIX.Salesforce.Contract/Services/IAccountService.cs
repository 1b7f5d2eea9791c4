/*
 * Declares the Salesforce account contract for protobuf-net gRPC, one request-response call per
 * operation with an optional CallContext. UpdateAccountAsync shares CreateAccountRequest and
 * CreateAccountResponse with CreateAccountAsync, so a change to either message changes both calls.
 */
using CYVITIX.Salesforce.Contract.Models.Accounts;
using ProtoBuf.Grpc;
using ProtoBuf.Grpc.Configuration;

namespace CYVITIX.Salesforce.Contract.Services
{
    [Service]
    public interface IAccountService
    {
        Task<CreateAccountResponse> CreateAccountAsync(CreateAccountRequest request, CallContext context = default);
        Task<CreateAccountResponse> UpdateAccountAsync(CreateAccountRequest request, CallContext context = default);
        Task<GetAccountResponse> GetAccountAsync(GetAccountRequest request, CallContext context = default);
        Task<ListAccountsResponse> ListAccountsAsync(ListAccountsRequest request, CallContext context = default);
        Task<DeleteAccountResponse> DeleteAccountAsync(DeleteAccountRequest request, CallContext context = default);
    }
}
