/*
 * Declares the HubSpot account contract as a code-first gRPC service through protobuf-net's
 * Service attribute. Each method is a single request-response call with its own message pair from
 * AccountMessages. The CallContext parameter has a default, so callers may pass only the request.
 */
using CYVITIX.Hubspot.Contract.Models.Accounts;
using ProtoBuf.Grpc;
using ProtoBuf.Grpc.Configuration;

namespace CYVITIX.Hubspot.Contract.Services
{
    [Service]
    public interface IAccountService
    {
        Task<CreateAccountResponse> CreateAccountAsync(CreateAccountRequest request, CallContext context = default);
        Task<UpdateAccountResponse> UpdateAccountAsync(UpdateAccountRequest request, CallContext context = default);
        Task<GetAccountResponse> GetAccountAsync(GetAccountRequest request, CallContext context = default);
        Task<ListAccountsResponse> ListAccountsAsync(ListAccountsRequest request, CallContext context = default);
        Task<DeleteAccountResponse> DeleteAccountAsync(DeleteAccountRequest request, CallContext context = default);
    }
}
