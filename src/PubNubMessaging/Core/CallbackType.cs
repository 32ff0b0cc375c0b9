/*
 * PubNub callback kinds: success, message, connect, error, disconnect and wildcard.
 */
namespace PubNubMessaging.Core
{
    public enum CallbackType
    {
        Success = 0,
        Message = 1,
        Connect = 2,
        Error = 3,
        Disconnect = 4,
        Wildcard = 5
    }
}
