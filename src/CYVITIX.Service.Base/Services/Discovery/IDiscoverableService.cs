/*
 * Contract exposing a ServiceName and an asynchronous fetch of a T, which may be null.
 */
namespace CYVITIX.Service.Base.Services.Discovery
{
    public interface IDiscoverableService<T> where T : class
    {
        string ServiceName { get; }

        Task<T?> GetServiceAsync(CancellationToken cancellationToken = default);
    }
}
