/*
 * Tells leads from contacts in HubSpot contact requests; Lead, the first member, is the default.
 */
namespace CYVITIX.Hubspot.Contract.Enums
{
    public enum ContactType
    {
        Lead,
        Contact
    }
}
