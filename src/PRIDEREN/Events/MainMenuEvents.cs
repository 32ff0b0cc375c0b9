/*
 * Main-menu event identifiers with explicit values, so each number stays fixed if members are
 * reordered.
 */
namespace PRIDEREN.Events
{
    public enum MainMenuEvents
    {
        ActivityLog = 0,
        StoryMode = 1,
        DeckBuilding = 2,
        StartGame = 3,
        /// <summary>
        /// Store is 5 and is listed before UpgradeVault at 4, so source order differs from numeric
        /// order.
        /// </summary>
        Store = 5,
        UpgradeVault = 4,
        OutOfCurrency = 6,
        HardCurrencyStore = 7,
        Settings = 8,
        RateMePrompt = 9,
        FeedbackPrompt = 10,
        RegeneratePlaneswalker = 11,
        Exit = 12,
        LowHealthPrompt = 13,
        Inventory = 14,
        /// <summary>
        /// No member has the value 15; casting 15 to this enum yields a value with no name.
        /// </summary>
        QuickBattle = 16,
        VaultFeatured = 17,
        /// <summary>
        /// 18 is likewise unassigned.
        /// </summary>
        QuickBattleRewards = 19,
        LowHealthPromptPvP = 20,
        Events = 21,
        PlayerProfile = 22,
        LowHealthPromptEvent = 23,
        UpgradeVaultPlaneswalker = 24,
        Guilds = 25,
        GuildSearch = 26,
        UpgradeVaultQuickLink = 27,
        DeckBuildingQuickLink = 28,
        GuildsQuickLink = 29,
        EventWidgets = 30,
        JoinFromEventWidgets = 31,
        Social = 32,
        PreFight = 33,
        QuickDeck = 34,
        DeckEdit = 35,
        DisplayGenericPopup = 36,
        EventRewards = 37,
        ShowFacebookLoginPopup = 38,
        Salvage = 39,
        CollectionPreview = 40,
        BoosterOpening = 41,
        UpgradeVaultPromo = 42,
        UnlockEvents = 43,
        NoNewCards = 44,
        InvalidDeck = 45,
        ShowLoading = 46,
        OnAddedFavoriteDeck = 47,
        OnRemovedFavoriteDeck = 48,
        OnPlayerProfileVisited = 49,
        PlayerProfilePopup = 50,
        UpgradeVaultMember = 51,
        OpenSubscriptionPlanPopup = 52,
        DisplaySubscriptionPlanInfo = 53,
        /// <summary>
        /// Highest value is 54, with QuickLinkEvents.
        /// </summary>
        QuickLinkEvents = 54
    }
}
