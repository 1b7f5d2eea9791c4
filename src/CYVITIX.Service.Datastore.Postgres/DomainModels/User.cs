/*
 * User with an id defaulting to empty, an optional display name and optional provider-side auth
 * details.
 */
namespace CYVITIX.Service.Datastore.Postgres.DomainModels
{
    public class User
    {
        public string Id { get; set; } = string.Empty;
        public string? DisplayName { get; set; }
        public AuthInfo? AuthInfo { get; set; }
    }

    public class AuthInfo
    {
        public string? ProviderUserId { get; set; }
    }
}
