/*
 * Social networks the HubSpot contract can name; Facebook, the first member, is the default.
 */
namespace CYVITIX.Hubspot.Contract.Enums
{
    public enum SocialPlatformType
    {
        Facebook,
        LinkedIn,
        Twitter
    }
}
