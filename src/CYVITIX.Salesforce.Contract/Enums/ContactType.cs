/*
 * Tells leads from contacts in Salesforce requests; Lead, the first member, is the default.
 */
namespace CYVITIX.Salesforce.Contract.Enums
{
    public enum ContactType
    {
        Lead,
        Contact
    }
}
