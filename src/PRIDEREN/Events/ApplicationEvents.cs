/*
 * App-wide events, from pause, unpause and quit to opening popups for rewards, level-up, the card
 * fullscreen view, product showcase and drop chance, and the avatar or title pickers.
 */
namespace PRIDEREN.Events
{
    public enum ApplicationEvents
    {
        OnPause = 0,
        OnUnpause = 1,
        OnQuit = 2,
        OnStore = 3,
        OnClaimReward = 4,
        OnRestart = 5,
        OnLevelUp = 6,
        OnClaimRewardNoBackground = 7,
        OnShowMasteredCard = 8,
        OnShowTierUp = 9,
        ShowCardFullscreen = 10,
        ShowProductShowcase = 11,
        ShowProductDropChance = 12,
        ShowPlayerProgression = 13,
        ShowPlayerProfile = 14,
        OpenSelectYourAvatar = 15,
        OpenSelectYourTitle = 16
    }
}
