/*
 * Pairs a social platform with a remote reference string; the constructor requires both, though
 * the public setters allow later changes.
 */
using CYVITIX.Service.Datastore.Postgres.Enums;

namespace CYVITIX.Service.Datastore.Postgres.Models
{
    public class SocialInfo
    {
        public SocialInfo(SocialPlatformType socialPlatform, string remoteReference)
        {
            SocialPlatform = socialPlatform;
            RemoteReference = remoteReference;
        }

        public SocialPlatformType SocialPlatform { get; set; }
        public string RemoteReference { get; set; }
    }
}
