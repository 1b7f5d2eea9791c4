using System.Text.Json;
using ProtoBuf.Grpc.Configuration;

namespace CYVITIX.Service.Base.Services
{
    /// <summary>
    /// The one gRPC binder configuration of every client and server: messages travel as JSON,
    /// so a response keeps the members of its base class (GrpcResponse.Error) without attributes.
    /// </summary>
    public static class GrpcBinder
    {
        public static readonly BinderConfiguration Configuration = BinderConfiguration.Create(new MarshallerFactory[] { new JsonMarshallerFactory() });

        public static readonly ClientFactory ClientFactory = ClientFactory.Create(Configuration);

        private sealed class JsonMarshallerFactory : MarshallerFactory
        {
            protected override bool CanSerialize(Type type) => true;

            protected override byte[] Serialize<T>(T value) => JsonSerializer.SerializeToUtf8Bytes(value);

            protected override T Deserialize<T>(byte[] payload) => JsonSerializer.Deserialize<T>(payload)!;
        }
    }
}
