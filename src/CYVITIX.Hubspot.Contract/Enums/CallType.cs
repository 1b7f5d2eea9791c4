/*
 * Direction of a call, carried as the optional CallType of call activity requests.
 */
namespace CYVITIX.Hubspot.Contract.Enums
{
    public enum CallType
    {
        Inbound,
        Outbound
    }
}
