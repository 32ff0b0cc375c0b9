/*
 * Plain data record for one chat message, with optional system-message parameters and a
 * guild-refresh flag.
 */
using UnityEngine;

public class GameChatMessage
{
    public string msg;
    public string displayName;
    public long timestamp;
    public string accountId;
    public bool isSystemMessage;
    public string systemMessageParam;
    public string systemMessageParam2;
    public bool forceGuildRefresh;
}
