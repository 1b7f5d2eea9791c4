/*
 * Platform half of SocialInfoData; Facebook, the first member, is the default.
 */
namespace CYVITIX.Salesforce.Contract.Enums
{
    public enum SocialPlatformType
    {
        Facebook,
        LinkedIn,
        Twitter
    }
}
