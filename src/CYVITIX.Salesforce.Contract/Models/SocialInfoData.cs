/*
 * Pairs a social platform with a remote reference; the constructor takes both, and the setters
 * allow either to change later.
 */
using CYVITIX.Salesforce.Contract.Enums;

namespace CYVITIX.Salesforce.Contract.Models
{
    public class SocialInfoData
    {
        public SocialInfoData(SocialPlatformType socialPlatform, string remoteReference)
        {
            SocialPlatform = socialPlatform;
            RemoteReference = remoteReference;
        }

        public SocialPlatformType SocialPlatform { get; set; }
        public string RemoteReference { get; set; }
    }
}
