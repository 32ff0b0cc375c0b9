/*
 * PubNub request kinds: heartbeat, presence heartbeat, subscribe and non-subscribe.
 */
namespace PubNubMessaging.Core
{
    public enum CurrentRequestType
    {
        Heartbeat = 0,
        PresenceHeartbeat = 1,
        Subscribe = 2,
        NonSubscribe = 3
    }
}
