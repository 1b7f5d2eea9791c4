/*
 * Maps Salesforce contract models into this service's CRM models, and maps CRM and datastore enums
 * back to Salesforce ones. Campaigns, document metadata and pick list values are straight field
 * copies. Custom fields get their type through ToCRMEnum, so an unsupported Salesforce field type
 * makes the whole conversion throw. Going outbound, unlisted object types throw
 * NotSupportedException, unlisted contact types fall back to Lead, and a null address converts to
 * null.
 */
using CYVITIX.Salesforce.Contract.Models;
using CYVITIX.Salesforce.Contract.Models.Accounts;
using CYVITIX.Salesforce.Contract.Models.Campaigns;
using CYVITIX.Salesforce.Contract.Models.CustomFields;
using CYVITIX.Services.CRM.Enums;
using SDTS = CYVITIX.Service.Datastore.Postgres.Enums;
using SDTM = CYVITIX.Service.Datastore.Postgres.Models;
using CM = CYVITIX.Services.CRM.Models;

namespace CYVITIX.Services.CRM.Models.Extensions
{
    public static class CRMModelExtension
    {
        #region From
        public static CM.Campaign.CampaignData ToCrmModel(this CampaignData data)
        {
            return new CM.Campaign.CampaignData
            {
                RemoteId = data.RemoteId,
                Name = data.Name,
                StartDate = data.StartDate,
                EndDate = data.EndDate
            };
        }

        public static CM.Campaign.CampaignDocumentMetadata ToCrmModel(this CampaignDocumentMetadata data)
        {
            return new CM.Campaign.CampaignDocumentMetadata
            {
                RemoteId = data.RemoteId,
                Name = data.Name,
                Size = data.Size,
                FileType = data.FileType
            };
        }


        /// <summary>
        /// PickListValues is not copied, so the result keeps its empty dictionary. A Salesforce
        /// field type outside the five handled by ToCRMEnum throws NotSupportedException here.
        /// </summary>
        public static CM.CustomFields.CRMCustomField ToCrmModel(this CustomField data)
        {
            return new CM.CustomFields.CRMCustomField
            {
                Label = data.Label,
                IsNullable = data.IsNullable,
                RemoteCustomFieldId = data.RemoteCustomFieldId,
                FieldType = data.FieldType.ToCRMEnum(),
            };
        }

        /// <summary>
        /// Copies one Salesforce pick list entry field for field, including whether it is the
        /// default option.
        /// </summary>
        public static CM.CustomFields.CRMPickListValue ToCRMModel(this CustomPicklistField data)
        {
            return new CM.CustomFields.CRMPickListValue
            {
                RemoteId = data.RemoteId,
                Label = data.Label,
                Value = data.Value,
                IsDefaultValue = data.IsDefaultValue
            };
        }
        #endregion

        #region To

        /// <summary>
        /// Each of the six listed object types maps to the Salesforce value of the same name. Any
        /// other value throws NotSupportedException rather than being mapped to a fallback.
        /// </summary>
        public static Salesforce.Contract.Enums.CRMObjectType ToSalesforceEnum(this CRMObjectType type)
        {
            switch (type)
            {
                case CRMObjectType.Campaign:
                    return Salesforce.Contract.Enums.CRMObjectType.Campaign;
                case CRMObjectType.Case:
                    return Salesforce.Contract.Enums.CRMObjectType.Case;
                case CRMObjectType.Contact:
                    return Salesforce.Contract.Enums.CRMObjectType.Contact;
                case CRMObjectType.Lead:
                    return Salesforce.Contract.Enums.CRMObjectType.Lead;
                case CRMObjectType.Opportunity:
                    return Salesforce.Contract.Enums.CRMObjectType.Opportunity;
                case CRMObjectType.Account:
                    return Salesforce.Contract.Enums.CRMObjectType.Account;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Translates Salesforce field types into the datastore enum. It accepts only Boolean,
        /// Text, Picklist, MultiPicklist and Number, and anything else throws.
        /// </summary>
        public static SDTS.CustomFieldType ToCRMEnum(this Salesforce.Contract.Enums.CustomFieldType type)
        {
            switch (type)
            {
                case Salesforce.Contract.Enums.CustomFieldType.Boolean:
                    return SDTS.CustomFieldType.Boolean;
                case Salesforce.Contract.Enums.CustomFieldType.Text:
                    return SDTS.CustomFieldType.Text;
                case Salesforce.Contract.Enums.CustomFieldType.Picklist:
                    return SDTS.CustomFieldType.Picklist;
                case Salesforce.Contract.Enums.CustomFieldType.MultiPicklist:
                    return SDTS.CustomFieldType.MultiPicklist;
                case Salesforce.Contract.Enums.CustomFieldType.Number:
                    return SDTS.CustomFieldType.Number;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Because this is an extension method, it can be called on a null reference: a null
        /// address returns null instead of throwing. Fields that are present are copied without
        /// substitution.
        /// </summary>
        public static AddressInformationData? ToSalesforceDataModel(this SDTM.Contacts.AddressInformation addressInformation)
        {
            if (addressInformation != null)
            {
                return new AddressInformationData
                {
                    Street = addressInformation.Street,
                    City = addressInformation.City,
                    Country = addressInformation.Country,
                    PostalCode = addressInformation.PostalCode
                };
            }
            return null;
        }

        /// <summary>
        /// Lead and Contact map by name, and any other contact type is sent to Salesforce as Lead.
        /// </summary>
        public static Salesforce.Contract.Enums.ContactType ToSalesforceEnum(this SDTS.ContactType contactType)
        {
            switch (contactType)
            {
                case SDTS.ContactType.Lead:
                    return Salesforce.Contract.Enums.ContactType.Lead;
                case SDTS.ContactType.Contact:
                    return Salesforce.Contract.Enums.ContactType.Contact;
                default:
                    return Salesforce.Contract.Enums.ContactType.Lead;
            }
        }
        #endregion
    }
}
