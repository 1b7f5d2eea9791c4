/*
 * GetServiceAsync reads the address again on every call. It reuses one GrpcChannel while that
 * address stays the same, and when it changes it disposes the old channel and opens a new one. The
 * channel and the address it was built for are shared between calls and only touched under
 * _channelLock. Each call builds a new proxy on that channel through GrpcBinder.ClientFactory.
 * Dispose drops the channel, yet a later GetServiceAsync simply opens a fresh one.
 */
using Grpc.Net.Client;
using Microsoft.Extensions.Configuration;
using ProtoBuf.Grpc.Client;

namespace CYVITIX.Service.Base.Services.Discovery
{
    /// <summary>
    /// Finds a code-first gRPC service at the address that configuration holds under the service's name.
    /// </summary>
    public abstract class DiscoverableService<T> : IDiscoverableService<T>, IDisposable where T : class
    {
        private readonly IConfiguration _configuration;
        private readonly object _channelLock = new object();
        private GrpcChannel? _channel;
        private string? _address;

        protected DiscoverableService(IConfiguration configuration, string serviceName)
        {
            _configuration = configuration;
            ServiceName = serviceName;
        }

        public string ServiceName { get; }

        public Task<T?> GetServiceAsync(CancellationToken cancellationToken = default)
        {
            string? address = _configuration[ServiceName];
            if (string.IsNullOrWhiteSpace(address))
            {
                // A missing or blank setting gives a null service rather than an error.
                return Task.FromResult<T?>(null);
            }

            lock (_channelLock)
            {
                if (_channel is null || _address != address)
                {
                    _channel?.Dispose();
                    _channel = GrpcChannel.ForAddress(address);
                    _address = address;
                }

                return Task.FromResult<T?>(_channel.CreateGrpcService<T>(GrpcBinder.ClientFactory));
            }
        }

        public void Dispose()
        {
            lock (_channelLock)
            {
                _channel?.Dispose();
                _channel = null;
            }
        }
    }
}
