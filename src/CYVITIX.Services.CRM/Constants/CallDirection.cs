/*
 * String constants naming the two call directions, outgoing and incoming.
 */
namespace CYVITIX.Services.CRM.Constants
{
    public static class CallDirection
    {
        public const string OutgoingCall = "OutgoingCall";
        public const string IncomingCall = "IncomingCall";
    }
}
