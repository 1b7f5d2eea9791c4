/*
 * Picks the kind of record custom field requests act on; Contact, the first member, is the
 * default.
 */
namespace CYVITIX.Salesforce.Contract.Enums
{
    public enum CRMObjectType
    {
        Contact,
        Lead,
        Campaign,
        Case,
        Opportunity,
        Account
    }
}
