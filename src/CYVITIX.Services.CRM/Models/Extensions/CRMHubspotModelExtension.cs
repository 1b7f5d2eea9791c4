/*
 * Converts between datastore models and Hubspot contract models in both directions. Social info
 * goes out through ToHubspotModel, which maps the platform with ToHubspotEnum, and comes back
 * through ToCrmModel and ToCrmEnum. Account and address data are copied field by field, with
 * missing strings replaced by empty ones. Call status strings are mapped onto the Hubspot activity
 * status enum. Every method is a stateless extension method.
 */
using CYVITIX.Hubspot.Contract.Models;
using CYVITIX.Hubspot.Contract.Models.Accounts;
using SDTS = CYVITIX.Service.Datastore.Postgres.Enums;
using SDTM = CYVITIX.Service.Datastore.Postgres.Models;
using CM = CYVITIX.Services.CRM.Models;

namespace CYVITIX.Services.CRM.Models.Extensions
{
    public static class HubspotModelExtension
    {
        #region From
        public static SocialInfoData ToHubspotModel(this SDTM.SocialInfo data)
        {
            return new SocialInfoData(
                    data.SocialPlatform.ToHubspotEnum(),
                    data.RemoteReference
                );
        }

        #endregion

        #region To
        /// <summary>
        /// The three listed platforms map one to one, and any other value falls back to Facebook.
        /// An unlisted datastore value therefore comes back from ToCrmEnum as Facebook, not as
        /// itself.
        /// </summary>
        public static Hubspot.Contract.Enums.SocialPlatformType ToHubspotEnum(this SDTS.SocialPlatformType platformType)
        {
            switch (platformType)
            {
                case SDTS.SocialPlatformType.Facebook:
                    return Hubspot.Contract.Enums.SocialPlatformType.Facebook;
                case SDTS.SocialPlatformType.Twitter:
                    return Hubspot.Contract.Enums.SocialPlatformType.Twitter;
                case SDTS.SocialPlatformType.Linkedin:
                    return Hubspot.Contract.Enums.SocialPlatformType.LinkedIn;
                default:
                    return Hubspot.Contract.Enums.SocialPlatformType.Facebook;
            }
        }

        /// <summary>
        /// Copies only the remote identifier, name, industry, phone and website. A null name
        /// becomes an empty string, and AddressInformation on the result stays null.
        /// </summary>
        public static CM.Accounts.CRMAccountData ToCrmModel(this AccountData data)
        {
            return new CM.Accounts.CRMAccountData
            {
                RemoteId = data.RemoteId,
                Name = data.Name ?? string.Empty,
                Industry = data.Industry,
                Phone = data.Phone,
                Website = data.Website
            };
        }

        /// <summary>
        /// Each null address part becomes an empty string, so none of the four fields on the
        /// datastore address holds null.
        /// </summary>
        public static SDTM.Contacts.AddressInformation ToCrmModel(this AddressInformationData data)
        {
            return new SDTM.Contacts.AddressInformation
            {
                City = data.City ?? string.Empty,
                Country = data.Country ?? string.Empty,
                PostalCode = data.PostalCode ?? string.Empty,
                Street = data.Street ?? string.Empty
            };
        }

        public static SDTM.SocialInfo ToCrmModel(this SocialInfoData data)
        {
            return new SDTM.SocialInfo(data.SocialPlatform.ToCrmEnum(), data.RemoteReference);
        }

        /// <summary>
        /// Reverses ToHubspotEnum and maps LinkedIn to the datastore spelling Linkedin. Unlisted
        /// values fall back to Twitter, unlike the Facebook default used in the other direction.
        /// </summary>
        public static SDTS.SocialPlatformType ToCrmEnum(this Hubspot.Contract.Enums.SocialPlatformType platformType)
        {
            switch (platformType)
            {
                case Hubspot.Contract.Enums.SocialPlatformType.Twitter:
                    return SDTS.SocialPlatformType.Twitter;
                case Hubspot.Contract.Enums.SocialPlatformType.Facebook:
                    return SDTS.SocialPlatformType.Facebook;
                case Hubspot.Contract.Enums.SocialPlatformType.LinkedIn:
                    return SDTS.SocialPlatformType.Linkedin;
                default:
                    return SDTS.SocialPlatformType.Twitter;
            }
        }

        /// <summary>
        /// Matches lowercase strings exactly, so "In-Progress" or "no answer" hit no case. Every
        /// unmatched string, including an empty or null one, maps to Missed.
        /// </summary>
        public static Hubspot.Contract.Enums.ActivityStatus ToHubspotActivityEnum(this string callStatus)
        {
            switch (callStatus)
            {
                case "created": return Hubspot.Contract.Enums.ActivityStatus.Created;
                case "busy": return Hubspot.Contract.Enums.ActivityStatus.Busy;
                case "canceled": return Hubspot.Contract.Enums.ActivityStatus.Canceled;
                case "completed": return Hubspot.Contract.Enums.ActivityStatus.Completed;
                case "diverted": return Hubspot.Contract.Enums.ActivityStatus.Diverted;
                case "initiated": return Hubspot.Contract.Enums.ActivityStatus.Initiated;
                case "in-progress": return Hubspot.Contract.Enums.ActivityStatus.InProgress;
                case "no-answer": return Hubspot.Contract.Enums.ActivityStatus.NoAnswer;
                case "paused": return Hubspot.Contract.Enums.ActivityStatus.Paused;
                case "queued": return Hubspot.Contract.Enums.ActivityStatus.Queued;
                case "ringing": return Hubspot.Contract.Enums.ActivityStatus.Ringing;
                case "voicemail": return Hubspot.Contract.Enums.ActivityStatus.Voicemail;
                default: return Hubspot.Contract.Enums.ActivityStatus.Missed;
            }
        }
        #endregion
    }
}
