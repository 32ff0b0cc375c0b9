/*
 * Declares every backend call the client issues, each returning a ServiceRequest object instead of
 * a result. The generic form carries a typed response, and the non-generic form carries none; the
 * non-generic calls are VerifyPassword, PlayerMigrate, DeleteProfile, DeleteMessage and
 * AssignDeckToNodes. Calls cover session setup, profile, decks and rewards, events and encounters,
 * guilds, store purchases and restores, and currency or card grants. Many progress-changing calls,
 * such as rewards, level-up, purchases and crafting, return a MagicContext rather than a narrow
 * response type. How and when a request runs is left to the implementing class.
 */
using System.Collections.Generic;

using PRIDEREN.Data;
using PRIDEREN.Guilds;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;

namespace Magic.Backend
{
    public interface IBackendAdapter
    {
        /// <summary>
        /// This is the only void member, so it acts directly rather than handing back a request
        /// object.
        /// </summary>
        void RefreshConnectIds();

        ServiceRequest<ServiceQaGetTime> GetDate();

        ServiceRequest<VersionResponse> GetVersion();

        ServiceRequest<ServiceResponseOverrideDataVersion> GetOverrideDataVersion();

        ServiceRequest VerifyPassword(string password);

        ServiceRequest<ServiceResponseGenerateCredential> GenerateCredentials(string deviceId);

        /// <summary>
        /// PlayerInitGuest, FakeInitGuest and GenerateTokenGuest all take the same id and password
        /// pair, while the Facebook counterparts take an id and token instead.
        /// </summary>
        ServiceRequest<ServiceResponseInit> PlayerInitGuest(string id, string password);

        ServiceRequest<ServiceResponseFakeInit> FakeInitGuest(string id, string password);

        ServiceRequest<ServerAccount> GenerateTokenGuest(string id, string password);

        ServiceRequest<ServiceResponseInit> PlayerInitFacebook(string facebookId, string facebookToken);

        ServiceRequest<ServerAccount> GenerateTokenFb(string facebookId, string facebookToken);

        /// <summary>
        /// PlayerMigrate takes the same Facebook id and token as PlayerInitFacebook but yields no
        /// typed response.
        /// </summary>
        ServiceRequest PlayerMigrate(string facebookId, string facebookToken);

        ServiceRequest<ServiceResponseRetrieveProfile> RetrieveProfile();

        ServiceRequest DeleteProfile();

        ServiceRequest<ServiceResponseEmpty> SetPlayerName(string newName);

        ServiceRequest<ServiceResponseRetrieveProfile> UpdatePlayerCustomData(PlayerCustomData pCustomData);

        /// <summary>
        /// Takes both sides of a finished encounter: player and opponent ids, card id lists,
        /// planeswalker static ids and levels, and GameStats, plus the bIsWinner, bAbandoned and
        /// bIsEventFinished flags. Pass arguments in declared order, because several adjacent
        /// parameters share a type and a swap would still compile.
        /// </summary>
        ServiceRequest<ServiceResponseEmpty> SendEncounterStatistics(string sEventId, string sPlayerId, string sOpponentId, bool bIsWinner, int iPlayerTeam, List<string> lPlayerCardIds, List<string> lOpponentCardIds, int iNumRounds, bool bAbandoned, string sPlayerPlaneswalkerStaticId, string sOpponentPlaneswalkerStaticId, int iPlayerPlaneswalkerLevel, int iOpponentPlaneswalkerLevel, int iPlayerTier, GameStats pPlayerGameStats, GameStats pOpponentGameStats, bool bIsEventFinished);

        ServiceRequest<ServiceResponseEmpty> SetTutorial(TutorialInfo tutorialInfo);

        ServiceRequest<ServiceResponseConvertDuplicateCards> ConvertDuplicateCards();

        ServiceRequest<ServiceResponseRetrieveProfile> AcceptTerms(bool bAccept);

        ServiceRequest<ServiceUserSegmentResponse> RetrieveProfileSegment();

        ServiceRequest<ServiceResponseProfile> RetrieveVipPeriods();

        ServiceRequest<ServiceResponseRetrieveProfile> SearchPlayerById(string sId);

        ServiceRequest<ServiceResponsePlayerList> SearchPlayersByName(string sName);

        ServiceRequest<MagicContext> LevelUpPlayer(string sId);

        ServiceRequest<ServiceResponseReferralInvite> ValidateReferralInvite();

        ServiceRequest<ServiceResponseReferralCodeValidation> ValidateReferralCode(string code);

        ServiceRequest<ServiceResponseRegeneratePlaneswalker> RegeneratePlaneswalker(string planeswalkerId);

        ServiceRequest<ServiceResponseUpdateDeck> UpdateDeck(int planeswalkerId, DeckInfo deckInfo);

        ServiceRequest<ServiceResponseEmpty> UpdateDeckFavorite(DeckInfo deckInfo, string favoriteDeckId);

        ServiceRequest<GiftResponse> ClaimGiftReward(string messageId);

        ServiceRequest<MagicContext> ClaimDailyReward();

        ServiceRequest<MagicContext> ClaimThemeDeck(string deckId);

        ServiceRequest<MagicContext> ClaimReward(string rewardId);

        ServiceRequest<MessageResponse> GetMessages();

        ServiceRequest DeleteMessage(string messageId);

        ServiceRequest<ServiceResponseGetEvents> GetGameEvents();

        ServiceRequest<ServerExtendedUserEvent> GetUserEvent(string eventId);

        ServiceRequest<ServerExtendedUserEvents> GetPlayerGameEvents();

        ServiceRequest<ServerExtendedUserEvent> JoinEvent(string eventId);

        /// <summary>
        /// Event encounters pair StartEventEncounter with EndEventEncounter; the end call receives
        /// only GameStats and the flag, so it carries no encounter id.
        /// </summary>
        ServiceRequest<ServiceResponseStartBattle> StartEventEncounter(string planeswalkerId, string opponentId, string nodeId, string eventId, string chapterId, bool bDoNotConsiderPlaneswalker);

        ServiceRequest<ServiceResponseEndBattle> EndEventEncounter(GameStats gameStats, bool bDoNotConsiderPlaneswalker);

        ServiceRequest<ServiceResponseEndEvent> EndEvent(string eventId);

        ServiceRequest<ServiceResponseEndEvent> ClaimEvent(string eventId);

        ServiceRequest<ServiceResponseEventMatch> GetMatch(string eventId, string nodeId);

        ServiceRequest<ServiceResponseLeaderboardTeams> GetEventScores(string eventId);

        ServiceRequest<ServiceResponseUpdateTeam> UpdateEventTeams(string eventId, int iTeam, List<int> lOpponentTeams);

        ServiceRequest AssignDeckToNodes(Deck deck, string eventId, string[] nodeIds);

        /// <summary>
        /// AbandonEventEncounter and AbandonStoryEncounter each report only the damage taken.
        /// </summary>
        ServiceRequest<ServiceResponseEmpty> AbandonEventEncounter(int damagesTaken);

        ServiceRequest<ServiceResponseGetCustomEvent> GetCustomEvent(PromotionType ePromotionType, string sSegment);

        /// <summary>
        /// StartEncounter takes the planeswalker id as a string while EndEncounter takes it as an
        /// int, so callers convert between the two forms.
        /// </summary>
        ServiceRequest<ServiceResponseStartGame> StartEncounter(string encounterId, string planeswalkerId, string deckId, bool bDoNotConsiderPlaneswalker);

        ServiceRequest<ServiceResponseEndGame> EndEncounter(string encounterId, int planeswalkerId, int damageTaken, List<string> completedObjectiveIds, bool win, string planeswalkerColors);

        ServiceRequest<ServiceResponseEmpty> AbandonStoryEncounter(int damagesTaken);

        ServiceRequest<CreateGuildResponse> CreateGuild(string guildName, bool isPrivate, string iconId);

        ServiceRequest<ModifyGuildResponse> ModifyGuild(int guildId, string guildName, bool isPrivate, string iconId, string tokenId);

        ServiceRequest<ModifyGuildResponse> ModifyGuildLeaderRequest(int guildId, int playerId);

        ServiceRequest<GetGuildDataResponse> GetGuildData(int guildId);

        ServiceRequest<GetGuildLogResponse> GetGuildLog(int guildId, int start, int max);

        ServiceRequest<SearchGuildsResponse> GetGuildsByName(string guildName);

        ServiceRequest<SearchGuildsResponse> GetGuildsByRandom();

        ServiceRequest<SearchGuildsResponse> GetGuildsByRank(int startIndex, bool isFull);

        ServiceRequest<JoinGuildResponse> JoinGuild(int guildId);

        ServiceRequest<LeaveGuildResponse> LeaveGuild(int guildId, int playerToKickId);

        ServiceRequest<GetPlayerGuildResponse> GetPlayerGuildData();

        /// <summary>
        /// This overload takes an account id; the parameterless form names no account.
        /// </summary>
        ServiceRequest<GetPlayerGuildResponse> GetPlayerGuildData(string sAccountId);

        ServiceRequest<ServerUserLeaderboard> GetGuildGlobalLeaderboard();

        ServiceRequest<ServerUserLeaderboard> GetGuildMemberEventLeaderboard(int eventId);

        ServiceRequest<ServerUserLeaderboard> GetGuildEventLeaderboard(int eventId);

        /// <summary>
        /// StoreBuy names the product, transaction, quantity and planeswalker; the other Store
        /// calls take only platform receipt data.
        /// </summary>
        ServiceRequest<MagicContext> StoreBuy(string productId, string transactionId, int quantity, string planeswalkerId);

        ServiceRequest<MagicContext> StoreSolmevio(string receipt);

        ServiceRequest<MagicContext> StoreApple(string receipt);

        /// <summary>
        /// The Google calls take the purchase JSON and its signature; the Apple call and the other
        /// receipt calls take a single receipt string.
        /// </summary>
        ServiceRequest<MagicContext> StoreGoogle(string originalJson, string signature);

        /// <summary>
        /// Each restore call mirrors the arguments of its purchase call and also returns a
        /// MagicContext.
        /// </summary>
        ServiceRequest<MagicContext> StoreRestoreSolmevio(string receipt);

        ServiceRequest<MagicContext> StoreRestoreApple(string receipt);

        ServiceRequest<MagicContext> StoreRestoreGoogle(string originalJson, string signature);

        /// <summary>
        /// Selects a booster by format, mana color and rarity; noDuplicates is passed along as a
        /// flag.
        /// </summary>
        ServiceRequest<MagicContext> CraftBooster(FormatType format, ManaColor color, Rarity rarity, bool noDuplicates);

        ServiceRequest<ServiceResponseEmpty> UnlockAllCards();

        ServiceRequest<ServiceResponseEmpty> AddCurrency(int amount, string currencyName);

        /// <summary>
        /// Requests changes relative to the given integer version.
        /// </summary>
        ServiceRequest<ServiceResponseGetSdChanges> GetSdChanges(int iVersion);
    }
}
