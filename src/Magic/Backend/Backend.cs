/*
 * The coroutine steps the request once per frame until MoveNext returns false, then fulfils,
 * cancels or fails the promise, checking in that order. Untyped calls fulfil with an empty
 * response. A counter of unfinished requests backs IsRunningRequest. Initialize must run before
 * any call, since every call goes through the adapter it creates, and each promise is returned at
 * once so handlers can be attached before it settles.
 */
using System.Collections;
using System.Collections.Generic;

using Lorrorio.Unity.AssetBundleManager.Promises;
using PRIDEREN.Data;
using PRIDEREN.Guilds;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using UnityEngine;

namespace Magic.Backend
{
    /// <summary>
    /// The game's door to its server, a component of the ApplicationContext prefab. Each call hands
    /// the request built by the adapter (LorrorioBackend) to a coroutine of this component, and the
    /// promise it returns fulfils with the parsed response or fails with the error.
    /// </summary>
    public class Backend : MonoBehaviour
    {
        /// <summary>
        /// A promise that fulfils with a T payload or fails with a ServiceRequestError.
        /// </summary>
        public class ServerPromise<T> : GenericPromise<T, ServiceRequestError>
        {
        }

        /// <summary>
        /// A call whose answer carries no data.
        /// </summary>
        public class ServerPromise : ServerPromise<ServiceResponseEmpty>
        {
        }

        /// <summary>
        /// Null until Initialize runs; any call before that throws a NullReferenceException.
        /// </summary>
        private IBackendAdapter _adapter;
        /// <summary>
        /// Requests that have started and not yet finished; only the RunRequest coroutines raise
        /// and lower it.
        /// </summary>
        private int _runningRequests;

        /// <summary>
        /// Creates the adapter; calling it again replaces the adapter, while running requests keep
        /// their own request objects.
        /// </summary>
        public void Initialize()
        {
            _adapter = new LorrorioBackend();
        }

        /// <summary>
        /// True while any request of any kind is still stepping.
        /// </summary>
        public bool IsRunningRequest()
        {
            return _runningRequests > 0;
        }

        /// <summary>
        /// Forwarded as is; this class keeps no connection ids of its own.
        /// </summary>
        public void RefreshConnectIds()
        {
            _adapter.RefreshConnectIds();
        }

        private P Run<T, P>(ServiceRequest<T> request, P promise) where T : class where P : ServerPromise<T>
        {
            // Unity runs the coroutine up to its first yield inside StartCoroutine, so the counter
            // is raised and the request takes its first step before the promise is returned; if
            // the request ends on that step, the promise is already settled when Run returns.
            StartCoroutine(RunRequest(request, promise));
            return promise;
        }

        /// <summary>
        /// The untyped twin of Run, for requests whose answer has no payload.
        /// </summary>
        private ServerPromise Run(ServiceRequest request, ServerPromise promise)
        {
            StartCoroutine(RunRequest(request, promise));
            return promise;
        }

        private IEnumerator RunRequest<T>(ServiceRequest<T> request, ServerPromise<T> promise) where T : class
        {
            _runningRequests++;
            // MoveNext steps the request; false means it has ended, in whatever way.
            while (request.MoveNext())
            {
                yield return null;
            }
            // Lowered before the promise settles, so a handler that calls IsRunningRequest does
            // not count this request.
            _runningRequests--;

            // Success is checked before cancellation, so a request flagged as both is treated as
            // succeeded.
            if (request.HasSucceeded)
            {
                promise.FulfilPromise(request.Payload);
            }
            else if (request.HasBeenCanceled)
            {
                promise.Cancel();
            }
            else
            {
                // When the request neither succeeded nor was canceled, its Error goes to the
                // promise.
                promise.FailPromise(request.Error);
            }
        }

        private IEnumerator RunRequest(ServiceRequest request, ServerPromise promise)
        {
            _runningRequests++;
            while (request.MoveNext())
            {
                yield return null;
            }
            _runningRequests--;

            if (request.HasSucceeded)
            {
                // A fresh empty response, because the request has no payload to pass on.
                promise.FulfilPromise(new ServiceResponseEmpty());
            }
            else if (request.HasBeenCanceled)
            {
                promise.Cancel();
            }
            else
            {
                promise.FailPromise(request.Error);
            }
        }

        /// <summary>
        /// Each public call below makes a new promise, so two calls never share one; the promise
        /// type names what a success delivers.
        /// </summary>
        public ServerPromise<ServiceQaGetTime> GetDate()
        {
            return Run(_adapter.GetDate(), new ServerPromise<ServiceQaGetTime>());
        }

        public ServerPromise<VersionResponse> GetVersion()
        {
            return Run(_adapter.GetVersion(), new ServerPromise<VersionResponse>());
        }

        public ServerPromise<ServiceResponseOverrideDataVersion> GetOverrideDataVersion()
        {
            return Run(_adapter.GetOverrideDataVersion(), new ServerPromise<ServiceResponseOverrideDataVersion>());
        }

        /// <summary>
        /// Untyped: success fulfils with an empty response, so only the outcome of the check
        /// reaches the caller.
        /// </summary>
        public ServerPromise VerifyPassword(string password)
        {
            return Run(_adapter.VerifyPassword(password), new ServerPromise());
        }

        /// <summary>
        /// The device id is passed to the adapter unchanged; the credential comes back in
        /// ServiceResponseGenerateCredential.
        /// </summary>
        public ServerPromise<ServiceResponseGenerateCredential> GenerateCredentials(string deviceId)
        {
            return Run(_adapter.GenerateCredentials(deviceId), new ServerPromise<ServiceResponseGenerateCredential>());
        }

        /// <summary>
        /// The guest init and token calls take the same id and password; init fulfils with
        /// ServiceResponseInit and the token call with a ServerAccount.
        /// </summary>
        public ServerPromise<ServiceResponseInit> PlayerInitGuest(string id, string password)
        {
            return Run(_adapter.PlayerInitGuest(id, password), new ServerPromise<ServiceResponseInit>());
        }

        /// <summary>
        /// Takes the same arguments as PlayerInitGuest but answers with ServiceResponseFakeInit.
        /// </summary>
        public ServerPromise<ServiceResponseFakeInit> FakeInitGuest(string id, string password)
        {
            return Run(_adapter.FakeInitGuest(id, password), new ServerPromise<ServiceResponseFakeInit>());
        }

        public ServerPromise<ServerAccount> GenerateTokenGuest(string id, string password)
        {
            return Run(_adapter.GenerateTokenGuest(id, password), new ServerPromise<ServerAccount>());
        }

        /// <summary>
        /// Has the same shape as the guest pair, with an external id and token in place of the id
        /// and password.
        /// </summary>
        public ServerPromise<ServiceResponseInit> PlayerInitFacebook(string facebookId, string facebookToken)
        {
            return Run(_adapter.PlayerInitFacebook(facebookId, facebookToken), new ServerPromise<ServiceResponseInit>());
        }

        public ServerPromise<ServerAccount> GenerateTokenFb(string facebookId, string facebookToken)
        {
            return Run(_adapter.GenerateTokenFb(facebookId, facebookToken), new ServerPromise<ServerAccount>());
        }

        /// <summary>
        /// Takes the same external id and token, but fulfils with no data.
        /// </summary>
        public ServerPromise PlayerMigrate(string facebookId, string facebookToken)
        {
            return Run(_adapter.PlayerMigrate(facebookId, facebookToken), new ServerPromise());
        }

        /// <summary>
        /// RetrieveProfile, UpdatePlayerCustomData, AcceptTerms and SearchPlayerById all fulfil
        /// with ServiceResponseRetrieveProfile, so one handler type serves all of them.
        /// </summary>
        public ServerPromise<ServiceResponseRetrieveProfile> RetrieveProfile()
        {
            return Run(_adapter.RetrieveProfile(), new ServerPromise<ServiceResponseRetrieveProfile>());
        }

        /// <summary>
        /// Untyped, like SetPlayerName and SetTutorial: the caller learns only of success,
        /// cancellation or the error.
        /// </summary>
        public ServerPromise DeleteProfile()
        {
            return Run(_adapter.DeleteProfile(), new ServerPromise());
        }

        public ServerPromise SetPlayerName(string newName)
        {
            return Run(_adapter.SetPlayerName(newName), new ServerPromise());
        }

        public ServerPromise<ServiceResponseRetrieveProfile> UpdatePlayerCustomData(PlayerCustomData pCustomData)
        {
            return Run(_adapter.UpdatePlayerCustomData(pCustomData), new ServerPromise<ServiceResponseRetrieveProfile>());
        }

        /// <summary>
        /// Every argument, both GameStats included, is handed to the adapter in the order received;
        /// the answer carries no data.
        /// </summary>
        public ServerPromise SendEncounterStatistics(string sEventId, string sPlayerId, string sOpponentId, bool bIsWinner, int iPlayerTeam, List<string> lPlayerCardIds, List<string> lOpponentCardIds, int iNumRounds, bool bAbandoned, string sPlayerPlaneswalkerStaticId, string sOpponentPlaneswalkerStaticId, int iPlayerPlaneswalkerLevel, int iOpponentPlaneswalkerLevel, int iPlayerTier, GameStats pPlayerGameStats, GameStats pOpponentGameStats, bool bIsEventFinished)
        {
            return Run(_adapter.SendEncounterStatistics(sEventId, sPlayerId, sOpponentId, bIsWinner, iPlayerTeam, lPlayerCardIds, lOpponentCardIds, iNumRounds, bAbandoned, sPlayerPlaneswalkerStaticId, sOpponentPlaneswalkerStaticId, iPlayerPlaneswalkerLevel, iOpponentPlaneswalkerLevel, iPlayerTier, pPlayerGameStats, pOpponentGameStats, bIsEventFinished), new ServerPromise());
        }

        public ServerPromise SetTutorial(TutorialInfo tutorialInfo)
        {
            return Run(_adapter.SetTutorial(tutorialInfo), new ServerPromise());
        }

        /// <summary>
        /// Takes no arguments; the result arrives as ServiceResponseConvertDuplicateCards.
        /// </summary>
        public ServerPromise<ServiceResponseConvertDuplicateCards> ConvertDuplicateCards()
        {
            return Run(_adapter.ConvertDuplicateCards(), new ServerPromise<ServiceResponseConvertDuplicateCards>());
        }

        /// <summary>
        /// Passes bAccept to the adapter and fulfils with the same profile response as
        /// RetrieveProfile.
        /// </summary>
        public ServerPromise<ServiceResponseRetrieveProfile> AcceptTerms(bool bAccept)
        {
            return Run(_adapter.AcceptTerms(bAccept), new ServerPromise<ServiceResponseRetrieveProfile>());
        }

        public ServerPromise<ServiceUserSegmentResponse> RetrieveProfileSegment()
        {
            return Run(_adapter.RetrieveProfileSegment(), new ServerPromise<ServiceUserSegmentResponse>());
        }

        /// <summary>
        /// Fulfils with ServiceResponseProfile, a different type from the one RetrieveProfile uses.
        /// </summary>
        public ServerPromise<ServiceResponseProfile> RetrieveVipPeriods()
        {
            return Run(_adapter.RetrieveVipPeriods(), new ServerPromise<ServiceResponseProfile>());
        }

        public ServerPromise<ServiceResponseRetrieveProfile> SearchPlayerById(string sId)
        {
            return Run(_adapter.SearchPlayerById(sId), new ServerPromise<ServiceResponseRetrieveProfile>());
        }

        /// <summary>
        /// Fulfils with a player list, unlike SearchPlayerById, which gives a single profile
        /// response.
        /// </summary>
        public ServerPromise<ServiceResponsePlayerList> SearchPlayersByName(string sName)
        {
            return Run(_adapter.SearchPlayersByName(sName), new ServerPromise<ServiceResponsePlayerList>());
        }

        /// <summary>
        /// Fulfils with a MagicContext, the same answer type as the claim, store and craft calls
        /// further down.
        /// </summary>
        public ServerPromise<MagicContext> LevelUpPlayer(string sId)
        {
            return Run(_adapter.LevelUpPlayer(sId), new ServerPromise<MagicContext>());
        }

        public ServerPromise<ServiceResponseReferralInvite> ValidateReferralInvite()
        {
            return Run(_adapter.ValidateReferralInvite(), new ServerPromise<ServiceResponseReferralInvite>());
        }

        /// <summary>
        /// The code is passed to the adapter as given; nothing here checks it.
        /// </summary>
        public ServerPromise<ServiceResponseReferralCodeValidation> ValidateReferralCode(string code)
        {
            return Run(_adapter.ValidateReferralCode(code), new ServerPromise<ServiceResponseReferralCodeValidation>());
        }

        public ServerPromise<ServiceResponseRegeneratePlaneswalker> RegeneratePlaneswalker(string planeswalkerId)
        {
            return Run(_adapter.RegeneratePlaneswalker(planeswalkerId), new ServerPromise<ServiceResponseRegeneratePlaneswalker>());
        }

        /// <summary>
        /// The planeswalker id is an int here, while RegeneratePlaneswalker takes it as a string.
        /// </summary>
        public ServerPromise<ServiceResponseUpdateDeck> UpdateDeck(int planeswalkerId, DeckInfo deckInfo)
        {
            return Run(_adapter.UpdateDeck(planeswalkerId, deckInfo), new ServerPromise<ServiceResponseUpdateDeck>());
        }

        /// <summary>
        /// Untyped: a success carries no deck data back.
        /// </summary>
        public ServerPromise UpdateDeckFavorite(DeckInfo deckInfo, string favoriteDeckId)
        {
            return Run(_adapter.UpdateDeckFavorite(deckInfo, favoriteDeckId), new ServerPromise());
        }

        /// <summary>
        /// Takes a message id and fulfils with a GiftResponse.
        /// </summary>
        public ServerPromise<GiftResponse> ClaimGiftReward(string messageId)
        {
            return Run(_adapter.ClaimGiftReward(messageId), new ServerPromise<GiftResponse>());
        }

        /// <summary>
        /// The daily, theme deck and reward claim calls all fulfil with MagicContext.
        /// </summary>
        public ServerPromise<MagicContext> ClaimDailyReward()
        {
            return Run(_adapter.ClaimDailyReward(), new ServerPromise<MagicContext>());
        }

        public ServerPromise<MagicContext> ClaimThemeDeck(string deckId)
        {
            return Run(_adapter.ClaimThemeDeck(deckId), new ServerPromise<MagicContext>());
        }

        public ServerPromise<MagicContext> ClaimReward(string rewardId)
        {
            return Run(_adapter.ClaimReward(rewardId), new ServerPromise<MagicContext>());
        }

        /// <summary>
        /// GetMessages yields a MessageResponse, while DeleteMessage yields no data.
        /// </summary>
        public ServerPromise<MessageResponse> GetMessages()
        {
            return Run(_adapter.GetMessages(), new ServerPromise<MessageResponse>());
        }

        public ServerPromise DeleteMessage(string messageId)
        {
            return Run(_adapter.DeleteMessage(messageId), new ServerPromise());
        }

        /// <summary>
        /// GetGameEvents gives ServiceResponseGetEvents; the user-event calls give
        /// ServerExtendedUserEvent or its plural form.
        /// </summary>
        public ServerPromise<ServiceResponseGetEvents> GetGameEvents()
        {
            return Run(_adapter.GetGameEvents(), new ServerPromise<ServiceResponseGetEvents>());
        }

        public ServerPromise<ServerExtendedUserEvent> GetUserEvent(string eventId)
        {
            return Run(_adapter.GetUserEvent(eventId), new ServerPromise<ServerExtendedUserEvent>());
        }

        public ServerPromise<ServerExtendedUserEvents> GetPlayerGameEvents()
        {
            return Run(_adapter.GetPlayerGameEvents(), new ServerPromise<ServerExtendedUserEvents>());
        }

        /// <summary>
        /// Answers with the same ServerExtendedUserEvent type as GetUserEvent.
        /// </summary>
        public ServerPromise<ServerExtendedUserEvent> JoinEvent(string eventId)
        {
            return Run(_adapter.JoinEvent(eventId), new ServerPromise<ServerExtendedUserEvent>());
        }

        /// <summary>
        /// All six arguments go to the adapter untouched, bDoNotConsiderPlaneswalker included.
        /// </summary>
        public ServerPromise<ServiceResponseStartBattle> StartEventEncounter(string planeswalkerId, string opponentId, string nodeId, string eventId, string chapterId, bool bDoNotConsiderPlaneswalker)
        {
            return Run(_adapter.StartEventEncounter(planeswalkerId, opponentId, nodeId, eventId, chapterId, bDoNotConsiderPlaneswalker), new ServerPromise<ServiceResponseStartBattle>());
        }

        /// <summary>
        /// Takes GameStats and the same flag as the start call, and fulfils with
        /// ServiceResponseEndBattle.
        /// </summary>
        public ServerPromise<ServiceResponseEndBattle> EndEventEncounter(GameStats gameStats, bool bDoNotConsiderPlaneswalker)
        {
            return Run(_adapter.EndEventEncounter(gameStats, bDoNotConsiderPlaneswalker), new ServerPromise<ServiceResponseEndBattle>());
        }

        public ServerPromise<ServiceResponseEndEvent> EndEvent(string eventId)
        {
            return Run(_adapter.EndEvent(eventId), new ServerPromise<ServiceResponseEndEvent>());
        }

        /// <summary>
        /// Shares ServiceResponseEndEvent with EndEvent; both take only the event id.
        /// </summary>
        public ServerPromise<ServiceResponseEndEvent> ClaimEvent(string eventId)
        {
            return Run(_adapter.ClaimEvent(eventId), new ServerPromise<ServiceResponseEndEvent>());
        }

        /// <summary>
        /// Takes the event id and the node id, both strings, and answers with
        /// ServiceResponseEventMatch.
        /// </summary>
        public ServerPromise<ServiceResponseEventMatch> GetMatch(string eventId, string nodeId)
        {
            return Run(_adapter.GetMatch(eventId, nodeId), new ServerPromise<ServiceResponseEventMatch>());
        }

        public ServerPromise<ServiceResponseLeaderboardTeams> GetEventScores(string eventId)
        {
            return Run(_adapter.GetEventScores(eventId), new ServerPromise<ServiceResponseLeaderboardTeams>());
        }

        /// <summary>
        /// Takes one team number and a list of opponent team numbers, and fulfils with
        /// ServiceResponseUpdateTeam.
        /// </summary>
        public ServerPromise<ServiceResponseUpdateTeam> UpdateEventTeams(string eventId, int iTeam, List<int> lOpponentTeams)
        {
            return Run(_adapter.UpdateEventTeams(eventId, iTeam, lOpponentTeams), new ServerPromise<ServiceResponseUpdateTeam>());
        }

        /// <summary>
        /// A whole Deck object and an array of node ids go to the adapter; the result is untyped.
        /// </summary>
        public ServerPromise AssignDeckToNodes(Deck deck, string eventId, string[] nodeIds)
        {
            return Run(_adapter.AssignDeckToNodes(deck, eventId, nodeIds), new ServerPromise());
        }

        /// <summary>
        /// The event and story abandon calls both take the damage taken and return no data.
        /// </summary>
        public ServerPromise AbandonEventEncounter(int damagesTaken)
        {
            return Run(_adapter.AbandonEventEncounter(damagesTaken), new ServerPromise());
        }

        /// <summary>
        /// The promotion type and segment are passed as given; the answer is
        /// ServiceResponseGetCustomEvent.
        /// </summary>
        public ServerPromise<ServiceResponseGetCustomEvent> GetCustomEvent(PromotionType ePromotionType, string sSegment)
        {
            return Run(_adapter.GetCustomEvent(ePromotionType, sSegment), new ServerPromise<ServiceResponseGetCustomEvent>());
        }

        /// <summary>
        /// StartEncounter takes its ids as strings, while EndEncounter takes the planeswalker id as
        /// an int, along with damage, objectives, result and colors.
        /// </summary>
        public ServerPromise<ServiceResponseStartGame> StartEncounter(string encounterId, string planeswalkerId, string deckId, bool bDoNotConsiderPlaneswalker)
        {
            return Run(_adapter.StartEncounter(encounterId, planeswalkerId, deckId, bDoNotConsiderPlaneswalker), new ServerPromise<ServiceResponseStartGame>());
        }

        public ServerPromise<ServiceResponseEndGame> EndEncounter(string encounterId, int planeswalkerId, int damageTaken, List<string> completedObjectiveIds, bool win, string planeswalkerColors)
        {
            return Run(_adapter.EndEncounter(encounterId, planeswalkerId, damageTaken, completedObjectiveIds, win, planeswalkerColors), new ServerPromise<ServiceResponseEndGame>());
        }

        public ServerPromise AbandonStoryEncounter(int damagesTaken)
        {
            return Run(_adapter.AbandonStoryEncounter(damagesTaken), new ServerPromise());
        }

        /// <summary>
        /// The guild calls identify a guild by an int id, except creation, which takes a name, a
        /// privacy flag and an icon id instead.
        /// </summary>
        public ServerPromise<CreateGuildResponse> CreateGuild(string guildName, bool isPrivate, string iconId)
        {
            return Run(_adapter.CreateGuild(guildName, isPrivate, iconId), new ServerPromise<CreateGuildResponse>());
        }

        public ServerPromise<ModifyGuildResponse> ModifyGuild(int guildId, string guildName, bool isPrivate, string iconId, string tokenId)
        {
            return Run(_adapter.ModifyGuild(guildId, guildName, isPrivate, iconId, tokenId), new ServerPromise<ModifyGuildResponse>());
        }

        /// <summary>
        /// Shares ModifyGuildResponse with ModifyGuild.
        /// </summary>
        public ServerPromise<ModifyGuildResponse> ModifyGuildLeaderRequest(int guildId, int playerId)
        {
            return Run(_adapter.ModifyGuildLeaderRequest(guildId, playerId), new ServerPromise<ModifyGuildResponse>());
        }

        public ServerPromise<GetGuildDataResponse> GetGuildData(int guildId)
        {
            return Run(_adapter.GetGuildData(guildId), new ServerPromise<GetGuildDataResponse>());
        }

        /// <summary>
        /// start and max are passed through as given; no range is checked here.
        /// </summary>
        public ServerPromise<GetGuildLogResponse> GetGuildLog(int guildId, int start, int max)
        {
            return Run(_adapter.GetGuildLog(guildId, start, max), new ServerPromise<GetGuildLogResponse>());
        }

        /// <summary>
        /// The three guild searches, by name, at random and by rank, all fulfil with
        /// SearchGuildsResponse.
        /// </summary>
        public ServerPromise<SearchGuildsResponse> GetGuildsByName(string guildName)
        {
            return Run(_adapter.GetGuildsByName(guildName), new ServerPromise<SearchGuildsResponse>());
        }

        public ServerPromise<SearchGuildsResponse> GetGuildsByRandom()
        {
            return Run(_adapter.GetGuildsByRandom(), new ServerPromise<SearchGuildsResponse>());
        }

        public ServerPromise<SearchGuildsResponse> GetGuildsByRank(int startIndex, bool isFull)
        {
            return Run(_adapter.GetGuildsByRank(startIndex, isFull), new ServerPromise<SearchGuildsResponse>());
        }

        public ServerPromise<JoinGuildResponse> JoinGuild(int guildId)
        {
            return Run(_adapter.JoinGuild(guildId), new ServerPromise<JoinGuildResponse>());
        }

        /// <summary>
        /// Takes the guild id and playerToKickId, and fulfils with LeaveGuildResponse.
        /// </summary>
        public ServerPromise<LeaveGuildResponse> LeaveGuild(int guildId, int playerToKickId)
        {
            return Run(_adapter.LeaveGuild(guildId, playerToKickId), new ServerPromise<LeaveGuildResponse>());
        }

        /// <summary>
        /// Takes no account id; the overload below takes one as a string.
        /// </summary>
        public ServerPromise<GetPlayerGuildResponse> GetPlayerGuildData()
        {
            return Run(_adapter.GetPlayerGuildData(), new ServerPromise<GetPlayerGuildResponse>());
        }

        public ServerPromise<GetPlayerGuildResponse> GetPlayerGuildData(string sAccountId)
        {
            return Run(_adapter.GetPlayerGuildData(sAccountId), new ServerPromise<GetPlayerGuildResponse>());
        }

        /// <summary>
        /// The leaderboard calls share ServerUserLeaderboard; the event ones take an int event id,
        /// unlike the string ids of the event calls above.
        /// </summary>
        public ServerPromise<ServerUserLeaderboard> GetGuildGlobalLeaderboard()
        {
            return Run(_adapter.GetGuildGlobalLeaderboard(), new ServerPromise<ServerUserLeaderboard>());
        }

        public ServerPromise<ServerUserLeaderboard> GetGuildMemberEventLeaderboard(int eventId)
        {
            return Run(_adapter.GetGuildMemberEventLeaderboard(eventId), new ServerPromise<ServerUserLeaderboard>());
        }

        public ServerPromise<ServerUserLeaderboard> GetGuildEventLeaderboard(int eventId)
        {
            return Run(_adapter.GetGuildEventLeaderboard(eventId), new ServerPromise<ServerUserLeaderboard>());
        }

        /// <summary>
        /// The store calls all fulfil with MagicContext; StoreBuy forwards the product, transaction
        /// id, quantity and planeswalker id unchanged.
        /// </summary>
        public ServerPromise<MagicContext> StoreBuy(string productId, string transactionId, int quantity, string planeswalkerId)
        {
            return Run(_adapter.StoreBuy(productId, transactionId, quantity, planeswalkerId), new ServerPromise<MagicContext>());
        }

        /// <summary>
        /// The purchase and restore calls come in pairs for each receipt form: a single receipt
        /// string, or an original JSON plus a signature.
        /// </summary>
        public ServerPromise<MagicContext> StoreSolmevio(string receipt)
        {
            return Run(_adapter.StoreSolmevio(receipt), new ServerPromise<MagicContext>());
        }

        public ServerPromise<MagicContext> StoreApple(string receipt)
        {
            return Run(_adapter.StoreApple(receipt), new ServerPromise<MagicContext>());
        }

        public ServerPromise<MagicContext> StoreGoogle(string originalJson, string signature)
        {
            return Run(_adapter.StoreGoogle(originalJson, signature), new ServerPromise<MagicContext>());
        }

        public ServerPromise<MagicContext> StoreRestoreSolmevio(string receipt)
        {
            return Run(_adapter.StoreRestoreSolmevio(receipt), new ServerPromise<MagicContext>());
        }

        public ServerPromise<MagicContext> StoreRestoreApple(string receipt)
        {
            return Run(_adapter.StoreRestoreApple(receipt), new ServerPromise<MagicContext>());
        }

        public ServerPromise<MagicContext> StoreRestoreGoogle(string originalJson, string signature)
        {
            return Run(_adapter.StoreRestoreGoogle(originalJson, signature), new ServerPromise<MagicContext>());
        }

        /// <summary>
        /// The format, color, rarity and no-duplicates flag go to the adapter; the call fulfils
        /// with MagicContext.
        /// </summary>
        public ServerPromise<MagicContext> CraftBooster(FormatType format, ManaColor color, Rarity rarity, bool noDuplicates)
        {
            return Run(_adapter.CraftBooster(format, color, rarity, noDuplicates), new ServerPromise<MagicContext>());
        }

        /// <summary>
        /// Untyped, like AddCurrency: only the outcome reaches the caller.
        /// </summary>
        public ServerPromise UnlockAllCards()
        {
            return Run(_adapter.UnlockAllCards(), new ServerPromise());
        }

        /// <summary>
        /// amount and currencyName are passed as given; nothing here checks the sign or the name.
        /// </summary>
        public ServerPromise AddCurrency(int amount, string currencyName)
        {
            return Run(_adapter.AddCurrency(amount, currencyName), new ServerPromise());
        }

        /// <summary>
        /// Takes an int version and fulfils with ServiceResponseGetSdChanges.
        /// </summary>
        public ServerPromise<ServiceResponseGetSdChanges> GetSdChanges(int iVersion)
        {
            return Run(_adapter.GetSdChanges(iVersion), new ServerPromise<ServiceResponseGetSdChanges>());
        }
    }
}
