/*
 * Identifiers for activity-log entries, one per screen or popup; the explicit values are what an
 * integer cast yields.
 */
namespace PRIDEREN.Events
{
    public enum ActivityLogEvents
    {
        StoryMode = 0,
        UpgradeVaultFeatured = 1,
        DeckBuilding = 2,
        QuickBattle = 3,
        UpgradeVaultBooster = 4,
        UpgradeVaultPlaneswalker = 5,
        ClaimEventReward = 6,
        ClaimEventV2Reward = 7,
        DailyRewardInfo = 8,
        ColorMasteryInfoPopup = 9,
        ColorMasteryPlatinumInfoPopup = 10
    }
}
