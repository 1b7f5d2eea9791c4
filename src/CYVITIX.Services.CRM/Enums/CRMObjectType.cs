/*
 * Lists the CRM record kinds that custom-field operations are keyed by.
 */
namespace CYVITIX.Services.CRM.Enums
{
    public enum CRMObjectType
    {
        Contact,
        Lead,
        Campaign,
        Case,
        Opportunity,
        Account,

    }
}
