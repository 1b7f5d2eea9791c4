/*
 * Declares the HubSpot contact contract for protobuf-net gRPC. The update, note and delete
 * requests each carry a contact's remote id, while create returns one. CallContext may be omitted
 * on every call.
 */
using CYVITIX.Hubspot.Contract.Models.Contacts;
using ProtoBuf.Grpc;
using ProtoBuf.Grpc.Configuration;

namespace CYVITIX.Hubspot.Contract.Services
{
    [Service]
    public interface IContactService
    {
        Task<CreateContactResponse> CreateContactAsync(CreateContactRequest request, CallContext context = default);
        Task<UpdateContactResponse> UpdateContactAsync(UpdateContactRequest request, CallContext context = default);
        Task<UpsertNoteToContactResponse> UpsertNoteToContactAsync(UpsertNoteToContactRequest request, CallContext context = default);
        Task<DeleteContactResponse> DeleteContactAsync(DeleteContactRequest request, CallContext context = default);
    }
}
