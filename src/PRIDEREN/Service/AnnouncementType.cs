/*
 * Announcement kinds: character availability, cheap forging, IAP promotion, boosts, revive
 * discount, multiplayer events, Facebook and side quests.
 */
namespace PRIDEREN.Service
{
    public enum AnnouncementType
    {
        CharacterAvailability = 0,
        CheapForging = 1,
        IAPPromotion = 2,
        ReputationBoost = 3,
        ReviveDiscount = 4,
        XPBoost = 5,
        MultiplayerEvent = 6,
        Facebook = 7,
        SideQuest = 8
    }
}
