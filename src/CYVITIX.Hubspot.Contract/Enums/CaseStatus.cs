/*
 * Holds a single value, New, which an unset CreateCaseRequest.Status also takes as its default.
 */
namespace CYVITIX.Hubspot.Contract.Enums
{
    public enum CaseStatus
    {
        New
    }
}
