/*
 * Converts between datastore models and Salesforce contract models. Social info leaves through
 * ToSalesforceModel, which maps the platform with ToSalesforceEnum, and returns through ToCrmModel
 * and ToCrmEnum. Accounts are copied into the CRM account model together with their address, which
 * passes through the address ToCrmModel. Call status strings map onto the Salesforce activity
 * status enum. Every method is a stateless extension method.
 */
using CYVITIX.Salesforce.Contract.Models;
using CYVITIX.Salesforce.Contract.Models.Accounts;
using SDTS = CYVITIX.Service.Datastore.Postgres.Enums;
using SDTM = CYVITIX.Service.Datastore.Postgres.Models;
using CM = CYVITIX.Services.CRM.Models;

namespace CYVITIX.Services.CRM.Models.Extensions
{
    public static class SalesforceModelExtension
    {
        #region From
        public static SocialInfoData ToSalesforceModel(this SDTM.SocialInfo data)
        {
            return new SocialInfoData(
                    data.SocialPlatform.ToSalesforceEnum(),
                    data.RemoteReference
                );
        }

        #endregion

        #region To
        /// <summary>
        /// Facebook, Twitter and Linkedin map one to one, and any other value is sent as Facebook.
        /// </summary>
        public static Salesforce.Contract.Enums.SocialPlatformType ToSalesforceEnum(this SDTS.SocialPlatformType platformType)
        {
            switch (platformType)
            {
                case SDTS.SocialPlatformType.Facebook:
                    return Salesforce.Contract.Enums.SocialPlatformType.Facebook;
                case SDTS.SocialPlatformType.Twitter:
                    return Salesforce.Contract.Enums.SocialPlatformType.Twitter;
                case SDTS.SocialPlatformType.Linkedin:
                    return Salesforce.Contract.Enums.SocialPlatformType.LinkedIn;
                default:
                    return Salesforce.Contract.Enums.SocialPlatformType.Facebook;
            }
        }

        /// <summary>
        /// A null name becomes an empty string. A null address stays null because of the ?. call;
        /// otherwise it is converted, so none of its four parts is null.
        /// </summary>
        public static CM.Accounts.CRMAccountData ToCrmModel(this AccountData data)
        {
            return new CM.Accounts.CRMAccountData
            {
                RemoteId = data.RemoteId,
                Name = data.Name ?? string.Empty,
                Industry = data.Industry,
                Phone = data.Phone,
                Website = data.Website,
                AddressInformation = data.AddressInformation?.ToCrmModel()
            };
        }

        /// <summary>
        /// Replaces each null address part with an empty string. For example, a missing PostalCode
        /// with City "Oslo" yields PostalCode "" and City "Oslo".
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

        /// <summary>
        /// Builds a datastore social entry from the converted platform and the unchanged remote
        /// reference.
        /// </summary>
        public static SDTM.SocialInfo ToCrmModel(this SocialInfoData data)
        {
            return new SDTM.SocialInfo(data.SocialPlatform.ToCrmEnum(), data.RemoteReference);
        }

        /// <summary>
        /// LinkedIn becomes the datastore spelling Linkedin. Unlisted platforms fall back to
        /// Twitter, not to Facebook, which is the default in the outbound direction.
        /// </summary>
        public static SDTS.SocialPlatformType ToCrmEnum(this Salesforce.Contract.Enums.SocialPlatformType platformType)
        {
            switch (platformType)
            {
                case Salesforce.Contract.Enums.SocialPlatformType.Twitter:
                    return SDTS.SocialPlatformType.Twitter;
                case Salesforce.Contract.Enums.SocialPlatformType.Facebook:
                    return SDTS.SocialPlatformType.Facebook;
                case Salesforce.Contract.Enums.SocialPlatformType.LinkedIn:
                    return SDTS.SocialPlatformType.Linkedin;
                default:
                    return SDTS.SocialPlatformType.Twitter;
            }
        }
        /// <summary>
        /// Matches lowercase status strings exactly and is case-sensitive. Anything else, such as
        /// "Completed" or an empty string, becomes Missed.
        /// </summary>
        public static Salesforce.Contract.Enums.ActivityStatus ToSalesforceActivityEnum(this string callStatus)
        {
            switch (callStatus)
            {
                case "created": return Salesforce.Contract.Enums.ActivityStatus.Created;
                case "busy": return Salesforce.Contract.Enums.ActivityStatus.Busy;
                case "canceled": return Salesforce.Contract.Enums.ActivityStatus.Canceled;
                case "completed": return Salesforce.Contract.Enums.ActivityStatus.Completed;
                case "diverted": return Salesforce.Contract.Enums.ActivityStatus.Diverted;
                case "initiated": return Salesforce.Contract.Enums.ActivityStatus.Initiated;
                case "in-progress": return Salesforce.Contract.Enums.ActivityStatus.InProgress;
                case "no-answer": return Salesforce.Contract.Enums.ActivityStatus.NoAnswer;
                case "paused": return Salesforce.Contract.Enums.ActivityStatus.Paused;
                case "queued": return Salesforce.Contract.Enums.ActivityStatus.Queued;
                case "ringing": return Salesforce.Contract.Enums.ActivityStatus.Ringing;
                case "voicemail": return Salesforce.Contract.Enums.ActivityStatus.Voicemail;
                default: return Salesforce.Contract.Enums.ActivityStatus.Missed;
            }
        }
        #endregion
    }
}
