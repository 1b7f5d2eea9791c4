/*
 * Social platforms for SocialInfo references; Facebook is the zero default.
 */
namespace CYVITIX.Service.Datastore.Postgres.Enums
{
    public enum SocialPlatformType
    {
        Facebook,
        Twitter,
        Linkedin
    }
}
