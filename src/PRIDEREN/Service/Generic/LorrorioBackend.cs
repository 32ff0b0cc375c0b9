/*
 * Builds the client's HTTP requests to the game backend. Each public method fills a request
 * object, formats a route template, prefixes it with VersionRoutePrefix (or a fixed "api/"), and
 * passes it with a header set to Get, Post, Put or Delete, returning the resulting ServiceRequest
 * to the caller. Routes and headers are rebuilt on every call from ApplicationContextProxy, so a
 * request uses the token, versions and segment tags current when it is built. The
 * DatabaseOverrider is looked up lazily and cached, and feeds a header value. GenerateError runs
 * on a failed request and chooses the localized message shown to the player.
 */
using System;
using System.Collections.Generic;
using Lorrorio.Unity.BuildTools;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;
using PRIDEREN.Guilds;
using PRIDEREN.Service;
using Newtonsoft.Json;

namespace PRIDEREN.Service.Generic
{
	/// <summary>
	/// Request builder for player, store, encounter, event, guild and salvage calls; it also serves
	/// as the backend adapter named in its interface list.
	/// </summary>
	public class LorrorioBackend : LorrorioBackendBase, Magic.Backend.IBackendAdapter
	{
        #region Inventory items
        /// <summary>
        /// Public string keys for inventory item types; nothing in this class reads them.
        /// </summary>
        public const string kInventoryItemTypePlaneswalker     = "planeswalker";
		public const string kInventoryItemTypeCard             = "card";
		public const string kInventoryItemTypeClaimableReward  = "claimableReward";
		public const string kInventoryItemTypeEditGuildToken   = "editGuildToken";
		public const string kInventoryItemTypeDeck             = "deck";
		public const string kInventoryItemTypeFavoriteDeck     = "favoriteDeck";
		#endregion Inventory items
		
		#region All Routes
		/// <summary>
		/// Route templates relative to the prefix; {0} and {1} are filled by string.Format in the
		/// calling method. Some templates share a path and differ only by HTTP verb:
		/// kRouteEncounter is POSTed to start and kRouteEncounterEnd is sent as DELETE to end, and
		/// the userevents/{0} path is read with GET, updated with PUT and ended with DELETE.
		/// </summary>
		private const string kRouteGenerateCredentials    = "v1/player/generateCredential";
		private const string kRoutePlayerInit             = "v1/player/init";
        private const string kRoutePlayerFakeInit         = "v1/player/fakeInit";
		private const string kRoutePlayerShow             = "v1/player/show";
		private const string kRoutePlayerMigrate          = "v1/player/migrate";
		private const string kRoutePlayerSegment          = "v1/player/segment";
		private const string kRoutePlayerGet              = "v1/player/other/profile/{0}";
		private const string kRoutePlayerSearch           = "v1/player/other/profile/name/{0}";
		private const string kRoutePlayerLevelUp          = "v1/player/level_up/{0}";
		private const string kRouteVersion                = "v1/version/{0}/platform/{1}";
		private const string kRouteOverrideDataVersion    = "v2/current/overridepush";
		private const string kRouteStoreBuy               = "v2/store/buy";
		private const string kRoutePin                    = "v1/qa/pins/{0}";
		private const string kRouteUpdateDeck             = "v1/decks";
		private const string kRouteUpdateDeckFavorite     = "v1/player/favorite-deck";
		private const string kRouteEncounter              = "v1/encounters/{0}";
		private const string kRouteEncounterEnd           = "v1/encounters/{0}";
		private const string kClaimGiftReward             = "v1/messages/{0}/users/claim";
		private const string kClaimDailyReward            = "v2/reward/daily";
		private const string kGetMessage                  = "v1/messages/users";
		private const string kDeleteMessage               = "v1/messages/{0}/users";
		private const string kRoutePlayerDelete           = "v1/qa/reset";
		private const string kRouteUnlockAllCards         = "v1/qa/unlockAllCards";
		private const string kRouteCurrency               = "v1/qa/currency";
		private const string kRouteDate                   = "v1/date";
		private const string kRouteStoreApple			  = "v2/store/apple";
		private const string kRouteStoreGoogle			  = "v2/store/google";
		private const string kRouteStoreSolmevio			  = "v2/store/solmevio";
		private const string kRouteStoreRestoreApple	  = "v2/store/restore/apple";
		private const string kRouteStoreRestoreGoogle	  = "v2/store/restore/google";
		private const string kRouteStoreRestoreSolmevio	  = "v2/store/restore/solmevio";
		private const string kRoutePlaneswalkerRegenerate = "v1/planeswalker/regenerate";
		private const string kRouteRewardClaim            = "v2/reward/claim/{0}";
		private const string kRouteGetUserEventsV2		  = "v2/userevents";
		private const string kRouteGetEvents              = "v1/events";
		private const string kRouteAbandonEncounter		  = "v1/encounters/abandon";
		private const string kRouteAbandonEventEncounter  = "v2/events/battle/abandon";
		private const string kRouteSetPlayerName 		  = "v1/player/name";
		private const string kRoutePlayerCustomizations   = "v1/player/customizations";
		private const string kRouteTutorial				  = "v1/player/tutorial";
		private const string kRouteConvertDuplicateCards  = "v1/player/convertduplicated";
		private const string kRouteEndEventBattle         = "v2/events/battle";
		private const string kRouteSendEncounterStatistics= "v2/events/{0}/activity";
		private const string kRouteStartEventBattle		  = "v2/events/{0}/battle";
		private const string kRouteEndEvent               = "v2/userevents/{0}";
		private const string kRouteUpdateEvent            = "v2/userevents/{0}";
		private const string kRouteClaimEvent             = "v2/userevents/{0}/claim";
        private const string kRouteGenerateToken          = "v1/player/generateToken";
		private const string kRouteReferralCode           = "v1/player/referral/{0}";
		private const string kRouteRefrralInvite          = "v1/player/referral/invite";
		private const string kRouteCustomEvent            = "v1/customevents/{0}/{1}";
        private const string kRouteSetPlayerAgreement     = "v1/player/agreement";
        private const string kRouteVipPeriods             = "v2/player/vipperiods";
		// v2
		private const string kRouteEventJoinV2            = "v2/events/{0}";
		private const string kRouteEventAssignPlaneswalkerV2 = "v2/events/{0}/{1}/planeswalker";
		/// <summary>
		/// The path segment holds percent-encoded brackets and quotes, so once AssignDeckToNodes
		/// inserts the joined node ids the server receives a quoted array such as ["a","b"].
		/// </summary>
		private const string kRouteEventAssignDeckV2	  = "v2/events/{0}/%5B%22{1}%22%5D/deck";
		private const string kRouteEventMatchV2 		  = "v2/events/{0}/{1}/match";
		private const string kRouteEventGetScores		  = "v2/events/{0}/getscores";
		private const string kRouteClaimThemedDeck        = "v2/themedeck/{0}/claim";
		// Guilds
		private const string kRouteCreateGuild = "v2/guilds";
		private const string kRouteModifyGuild = "v2/guilds/{0}";
		private const string kRouteJoinGuild = "v2/guilds/{0}/join";
		private const string kRouteLeaveGuild = "v2/guilds/{0}/leave";
		private const string kRouteGetGuildData = "v2/guilds/{0}";
		/// <summary>
		/// Carries its own query string; {0} is the start index and {1} the bool's text form.
		/// </summary>
		private const string kRouteSearchByRank = "v2/guilds?sortBy=rank&start={0}&isFull={1}";
		private const string kRouteSearchByRandom = "v2/guilds";
		private const string kRouteSearchByName = "v2/guilds?name={0}";
		/// <summary>
		/// Query values start and max page through the log of the guild in {0}.
		/// </summary>
		private const string kRouteGuildLog = "v2/guilds/{0}/logs?start={1}&max={2}";
		private const string kRouteGetPlayerGuild = "v2/player-guild";
		private const string kRouteGetGuildOfPlayer = "v2/player-guild/{0}";
		private const string kRouteGetGuildGlobalLeaderboard = "v2/player-guild/leaderboard";
		/// <summary>
		/// This template and the next resolve to the same path for a given event id.
		/// </summary>
		private const string kRouteGetGuildEventLeaderboard = "v2/player-guild/event-leaderboard/{0}";
		private const string kRouteGetGuildMemberEventLeaderboard = "v2/player-guild/event-leaderboard/{0}";
		private const string kRouteGuildChangeLeader      = "v2/guilds/{0}/changeleader";
		
        //Salvage
        private const string CraftBoosterRoute            = "v1/salvage/craft";
        private const string kRouteConvertDuplicateCards2 = "v1/salvage/salvagewithsoft";
		private const string kRouteGetSdChanges           = "v2/overridepush/{0}/sdchanges";
		#endregion All Routes

		/// <summary>
		/// Cached DatabaseOverrider; it stays null until GetDatabaseOverrider first finds one.
		/// </summary>
		protected DatabaseOverrider m_pDatabaseOverrider = null;
		/// <summary>
		/// Lazy lookup on the static database locator. If GetComponent finds nothing, the field
		/// stays null and the lookup runs again on the next call.
		/// </summary>
		protected DatabaseOverrider GetDatabaseOverrider()
		{
			if(m_pDatabaseOverrider == null)
			{
				m_pDatabaseOverrider = ApplicationContextProxy.StaticDatabaseLocator.GetComponent<DatabaseOverrider>();
			}
			
			return m_pDatabaseOverrider;
		}
		
        #region Routes construction

        /// <summary>
        /// Build the prefix for all versioned routes if we use split environment, "api/" otherwise
        /// </summary>
        private string VersionRoutePrefix
        {
            get
            {
                // Split environments put both versions in the path, so a request is routed to the
                // backend matching the client and data versions it loaded.
                if(BuildInfo.UseSplitEnvironments)
                {
        			// Example: LatestClientVersion "1.4" and LatestDataVersion "52" give
        			// "1.4-52/api/", followed by a route such as "v1/player/show".
        			return string.Format("{0}-{1}/api/", ApplicationContextProxy.VersionModel.LatestClientVersion, ApplicationContextProxy.VersionModel.LatestDataVersion);
                }
                else
                {
                    return "api/";
                }
            }
        }

		/// <summary>
		/// Builds header with authorization
		/// authorization, clientversion, dataversion, tester
		/// </summary>
		protected KeyValuePair<string, string>[] AuthorizationHeader
		{
			get
			{	
				// A new array is built on every read, so a caller may replace entries (as
				// GetOverrideDataVersion does) without affecting other requests. The token is sent
				// as "bearer <token>", tester is lower-cased, and the segment value comes from the
				// cached tag string.
				return new KeyValuePair<string, string>[] { 
					new KeyValuePair<string, string>("Authorization", string.Format("bearer {0}", ApplicationContextProxy.UserProfile.Token)), 
					new KeyValuePair<string, string>("clientversion", ApplicationContextProxy.VersionModel.LatestClientVersion), 
					new KeyValuePair<string, string>("dataversion", ApplicationContextProxy.VersionModel.LatestDataVersion),
					new KeyValuePair<string, string>("tester", ApplicationContextProxy.UserProfile.Tester.ToString().ToLower()),
					new KeyValuePair<string, string>("override_data_version", GetDatabaseOverrider().GetLoadedVersion().ToString()),
					new KeyValuePair<string, string>("segment", ApplicationContextProxy.UserProfile.GetPlayerSegmentTagsStringCached())
				};
			}
		}

		/// <summary>
		/// Returns the header needed for a call made without authorization.
		/// </summary>
		protected KeyValuePair<string, string>[] InitHeader
		{
			get
			{
				// Carries no Authorization entry; the init calls that use it send their
				// credentials in the request body instead.
				return new KeyValuePair<string, string>[] { 
					new KeyValuePair<string, string>("clientversion", ApplicationContextProxy.VersionModel.LatestClientVersion), 
					new KeyValuePair<string, string>("dataversion", ApplicationContextProxy.VersionModel.LatestDataVersion),
					new KeyValuePair<string, string>("tester", ApplicationContextProxy.UserProfile.Tester.ToString().ToLower()),
				};
			}
		}

		protected KeyValuePair<string,string>[] VersionHeader
		{
			get
			{
				// Only the tester flag; GetVersion uses it with a fixed "api/" prefix rather than
				// the versioned one.
				return new KeyValuePair<string, string>[] {
					new KeyValuePair<string, string>("tester", ApplicationContextProxy.UserProfile.Tester.ToString().ToLower()),
				};
			}
		}
        #endregion Routes construction
		
        /// <summary>
        /// Generate an error with as content the request response message string, specified by the server.
        /// </summary>
        /// <param name="request">Request.</param>
		public override ServiceRequestError GenerateError(OktHTTPRequest request)
		{
			// Starts from the base error and only replaces its ClientErrorMessage. The steps below
			// run in order and a later match overwrites an earlier one: migrate 409 or 412 texts,
			// then the server or debug message when enabled, then "unhandled_error" if still
			// empty, and finally the no-response text, which wins over all others.
			ServiceRequestError error = base.GenerateError(request);
			string strErrorMessage = string.Empty;
			
			// 1) Check if it is migrate fails because account already exist
			if(request.Uri.AbsoluteUri.Contains(kRoutePlayerMigrate) && request.Response.StatusCode == 409)
			{
				// Example: a migrate call answered 409 with server messages and debug logging both
				// off ends with this localized text.
				strErrorMessage = Lorrorio.Localization.Localization.GetString("Service_Migrate_FBAcountAlreadyExists");
			}

			// 2) Check if it is migrate fails because account is already facebook
			if(request.Uri.AbsoluteUri.Contains(kRoutePlayerMigrate) && request.Response.StatusCode == 412)
			{
				strErrorMessage = Lorrorio.Localization.Localization.GetString("Service_Migrate_AccountIsAlreadyFBAccount");
			}
			
			// 3) Try to get a human readable error message from server or from debug data
			if(BuildInfo.UseServerErrorMessages 
				|| ApplicationContextProxy.UserProfile.LogDebug)
			{
				// When enabled, this replaces any migrate text from steps 1 and 2; if it returns
				// empty, step 4 supplies the generic message.
				strErrorMessage = GetErrorMessage(request, ApplicationContextProxy.UserProfile.LogDebug);
			}
			
			// 4) We have to show an error message, by default it is the unhandled error message
			if(string.IsNullOrEmpty(strErrorMessage))
			{
				strErrorMessage = Lorrorio.Localization.Localization.GetString("unhandled_error");
			}

			// 5) Handle Connections problems
			if(request.Response == null || request.Response.Message == null ||  request.Response.Message.Contains("No response"))
			{
				// Triggers when there is no response object, no message, or a message containing
				// "No response".
				strErrorMessage = Lorrorio.Localization.Localization.GetString("Network_NoResponse");	
			}
			
			// Apply Error message
			error.ClientErrorMessage = strErrorMessage;
			
			return error;
		}

		public ServiceRequest<ServiceResponseInit> PlayerInitFacebook(string fbId, string fbToken)
		{
			// The application id is read from build configuration for the game gateway service and
			// the app connect id found here; every login and token call below resolves it the same
			// way.
			string appConnectId = FindLorrorioGameGatewayAppConnectId();
			string applicationId = BuildInfo.ServiceDataValueAsString(ServiceId.LorrorioGameGateway,
			                                                                 ConfiguredItem.app, "AppId", appConnectId);

			ServiceRequestInit request = new ServiceRequestInit();
			request.Identifier = fbId;
			request.Platform = Platform;
			request.Facebook_token = fbToken;
			request.Application_id = applicationId;
			

			// Unauthenticated init: the body carries the Facebook id and token, and the headers
			// come from InitHeader.
			return Post<ServiceRequestInit, ServiceResponseInit>(VersionRoutePrefix + kRoutePlayerInit, request, InitHeader);
		}
		
		/// <summary>
		/// Sends only platform and Facebook token with the current authorization; fbId goes into
		/// neither body nor route.
		/// </summary>
		public ServiceRequest PlayerMigrate(string fbId, string fbToken)
		{
			ServiceRequestMigrate request = new ServiceRequestMigrate();
			request.Platform = Platform;
			request.Facebook_token = fbToken;
			
			return Put(VersionRoutePrefix + kRoutePlayerMigrate, request, AuthorizationHeader);
		}
		
        /// <summary>
        /// Same route and request type as PlayerInitFacebook, but the body holds a password instead
        /// of a Facebook token.
        /// </summary>
        public ServiceRequest<ServiceResponseInit> PlayerInitGuest(string id, string password)
        {
			string appConnectId = FindLorrorioGameGatewayAppConnectId();
			string applicationId = BuildInfo.ServiceDataValueAsString(ServiceId.LorrorioGameGateway,
			                                                               ConfiguredItem.app, "AppId", appConnectId);

			ServiceRequestInit request = new ServiceRequestInit();
			request.Identifier = id;
			request.Platform = Platform;
			request.Application_id = applicationId;
            request.Password = password;

            return Post<ServiceRequestInit, ServiceResponseInit>(VersionRoutePrefix + kRoutePlayerInit, request, InitHeader);
        }
		
        /// <summary>
        /// Same body as PlayerInitGuest, sent to the fakeInit route and read as a
        /// ServiceResponseFakeInit.
        /// </summary>
        public ServiceRequest<ServiceResponseFakeInit> FakeInitGuest(string id, string password)
        {
			string appConnectId = FindLorrorioGameGatewayAppConnectId();
			string applicationId = BuildInfo.ServiceDataValueAsString(ServiceId.LorrorioGameGateway,
			                                                               ConfiguredItem.app, "AppId", appConnectId);

			ServiceRequestInit request = new ServiceRequestInit();
			request.Identifier = id;
			request.Platform = Platform;
			request.Application_id = applicationId;
            request.Password = password;
			
			return Post<ServiceRequestInit, ServiceResponseFakeInit>(VersionRoutePrefix + kRoutePlayerFakeInit, request, InitHeader);
        }

	    /// <summary>
	    /// Unlike init, this sends AuthorizationHeader, so the current profile token travels with
	    /// the Facebook credentials.
	    /// </summary>
	    public ServiceRequest<ServerAccount> GenerateTokenFb(string fbId, string fbToken)
	    {
			string appConnectId = FindLorrorioGameGatewayAppConnectId();
			string applicationId = BuildInfo.ServiceDataValueAsString(ServiceId.LorrorioGameGateway,
			                                                               ConfiguredItem.app, "AppId", appConnectId);

            ServiceRequestInit request = new ServiceRequestInit();
            request.Identifier = fbId;
            request.Platform = Platform;
            request.Facebook_token = fbToken;		
			request.Application_id = applicationId;
			
            return Post<ServiceRequestInit, ServerAccount>(VersionRoutePrefix + kRouteGenerateToken, request, AuthorizationHeader);
	    }
	
        /// <summary>
        /// Guest variant of GenerateTokenFb, with a password in place of the Facebook token and the
        /// same authorized headers.
        /// </summary>
        public ServiceRequest<ServerAccount> GenerateTokenGuest(string id, string password)
        {
			string appConnectId = FindLorrorioGameGatewayAppConnectId();
			string applicationId = BuildInfo.ServiceDataValueAsString(ServiceId.LorrorioGameGateway,
			                                                               ConfiguredItem.app, "AppId", appConnectId);

			ServiceRequestInit request = new ServiceRequestInit();
			request.Identifier = id;
			request.Platform = Platform;
			request.Password = password;
			request.Application_id = applicationId;

            return Post<ServiceRequestInit, ServerAccount>(VersionRoutePrefix + kRouteGenerateToken, request, AuthorizationHeader);
        }
						
		public ServiceRequest<VersionResponse> GetVersion()
		{
			// Always uses the plain "api/" prefix. Example: AppVersion "1.4" and Platform "ios"
			// give "api/v1/version/1.4/platform/ios".
			return Get<VersionResponse>(string.Format("api/" + kRouteVersion, AppVersion, Platform), VersionHeader);
		}

		public ServiceRequest<ServiceResponseOverrideDataVersion> GetOverrideDataVersion()
		{
			// Takes a fresh copy of the authorization headers; the loop then swaps the cached
			// segment string for one computed now from GetPlayerSegmentTagsString.
			KeyValuePair<string, string>[] header = AuthorizationHeader;
			for(int i = 0; i < header.Length; ++i)
			{
				KeyValuePair<string, string> oKeyValue = header[i];

				if(oKeyValue.Key == "segment")
				{
					header[i] = new KeyValuePair<string, string>("segment", ApplicationContextProxy.UserProfile.GetPlayerSegmentTagsString());
				}
			}

			return Get<ServiceResponseOverrideDataVersion>(VersionRoutePrefix + kRouteOverrideDataVersion, header);
		}
		
		public ServiceRequest<ServiceResponseRetrieveProfile> RetrieveProfile()
		{
            return Get<ServiceResponseRetrieveProfile>(VersionRoutePrefix + kRoutePlayerShow, AuthorizationHeader);
		}
		
		public ServiceRequest<ServiceUserSegmentResponse> RetrieveProfileSegment()
		{
			return Get<ServiceUserSegmentResponse>(VersionRoutePrefix + kRoutePlayerSegment, AuthorizationHeader);
		}

		public ServiceRequest<ServiceResponseProfile> RetrieveVipPeriods()
		{
			return Get<ServiceResponseProfile>(VersionRoutePrefix + kRouteVipPeriods, AuthorizationHeader);
		}
		
        public ServiceRequest<ServiceResponseRetrieveProfile> SearchPlayerById(string sId)
		{
			return Get<ServiceResponseRetrieveProfile>(VersionRoutePrefix + string.Format(kRoutePlayerGet, sId), AuthorizationHeader);
		}
		
		public ServiceRequest<ServiceResponsePlayerList> SearchPlayersByName(string sName)
		{
			return Get<ServiceResponsePlayerList>(VersionRoutePrefix + string.Format(kRoutePlayerSearch, sName), AuthorizationHeader);
		}
		
        /// <summary>
        /// Player id goes in the route; the PUT body is an empty request.
        /// </summary>
        public ServiceRequest<MagicContext> LevelUpPlayer(string sId)
		{
            return Put<ServiceRequestEmpty, MagicContext>(VersionRoutePrefix + string.Format(kRoutePlayerLevelUp, sId), new ServiceRequestEmpty(), AuthorizationHeader);
		}
		
        public ServiceRequest<ServiceResponseGenerateCredential> GenerateCredentials( string deviceId )
        {
            ServiceRequestGenerateCredential request = new ServiceRequestGenerateCredential()
            {
                Identifier = deviceId,
            };

            // Sent with an empty header array, so no token, version or tester headers go with it.
            return Post<ServiceRequestGenerateCredential, ServiceResponseGenerateCredential>(VersionRoutePrefix + kRouteGenerateCredentials, request, new KeyValuePair<string, string>[0]);
        }
		
		public ServiceRequest<MagicContext> StoreBuy(string itemId, string transactionId, int quantity = 1, string planeswalkerId = "")
		{
			ServiceRequestBuy request = new ServiceRequestBuy()
			{
				Item_id = itemId,
				Quantity = quantity,
				TransactionId = transactionId,
			};
			// TryParse leaves pwId at 0 when the id is empty or not numeric, so the default ""
			// sends PlaneswalkerId 0 and "12" sends 12.
			int pwId;
			int.TryParse(planeswalkerId, out pwId);
			request.PlaneswalkerId = pwId;
			
			return Post<ServiceRequestBuy, MagicContext>(VersionRoutePrefix + kRouteStoreBuy, request, AuthorizationHeader);
		}

		public ServiceRequest<MagicContext> StoreSolmevio(string receipt)
		{
			// Reuses the Apple receipt body type; only the route differs from StoreApple.
			ServiceRequestApple request = new ServiceRequestApple()
			{
				Iap_receipt = receipt,
			};
			
			return Post<ServiceRequestApple, MagicContext>(VersionRoutePrefix + kRouteStoreSolmevio, request, AuthorizationHeader);
		}

		public ServiceRequest<MagicContext> StoreApple(string receipt)
		{
			ServiceRequestApple request = new ServiceRequestApple()
			{
				Iap_receipt = receipt,
			};
			
			return Post<ServiceRequestApple, MagicContext>(VersionRoutePrefix + kRouteStoreApple, request, AuthorizationHeader);
		}

		public ServiceRequest<MagicContext> StoreGoogle(string data, string signature)
		{
			// Google purchases send the purchase data and its signature instead of a single
			// receipt.
			ServiceRequestGoogle request = new ServiceRequestGoogle()
			{
				Data = data,
				Signature = signature,
			};
			
			return Post<ServiceRequestGoogle, MagicContext>(VersionRoutePrefix + kRouteStoreGoogle, request, AuthorizationHeader);
		}
		
		public ServiceRequest<MagicContext> StoreRestoreSolmevio(string receipt)
		{
			// Restore calls send the same bodies as the matching purchase calls, but to the
			// restore routes.
			ServiceRequestApple request = new ServiceRequestApple()
			{
				Iap_receipt = receipt,
			};
			
			return Post<ServiceRequestApple, MagicContext>(VersionRoutePrefix + kRouteStoreRestoreSolmevio, request, AuthorizationHeader);
		}
		
		public ServiceRequest<MagicContext> StoreRestoreApple(string receipt)
		{
			ServiceRequestApple request = new ServiceRequestApple()
			{
				Iap_receipt = receipt,
			};
			
			return Post<ServiceRequestApple, MagicContext>(VersionRoutePrefix + kRouteStoreRestoreApple, request, AuthorizationHeader);
		}
		
		public ServiceRequest<MagicContext> StoreRestoreGoogle(string data, string signature)
		{
			ServiceRequestGoogle request = new ServiceRequestGoogle()
			{
				Data = data,
				Signature = signature,
			};
			
			return Post<ServiceRequestGoogle, MagicContext>(VersionRoutePrefix + kRouteStoreRestoreGoogle, request, AuthorizationHeader);
		}
		
        public ServiceRequest VerifyPassword(string pin)
        {
            // The pin goes into the route under a fixed "api/" prefix, with no headers at all.
            return Get(string.Format("api/" + kRoutePin, pin), new KeyValuePair<string, string>[0]);
        }
		
        public ServiceRequest<ServiceQaGetTime> GetDate()
        {
            // No headers, but the versioned prefix is still applied.
            return Get<ServiceQaGetTime>(VersionRoutePrefix + kRouteDate, new KeyValuePair<string, string>[0]);
        }

        public ServiceRequest<ServiceResponseUpdateDeck> UpdateDeck(int id, DeckInfo deckInfo)
		{
			ServiceRequestUpdateDeck request = new ServiceRequestUpdateDeck()
			{
				Deck = deckInfo
			};

			// The body carries only deckInfo; the route is fixed.
			return Put<ServiceRequestUpdateDeck, ServiceResponseUpdateDeck>(VersionRoutePrefix + kRouteUpdateDeck, request, AuthorizationHeader);
		}

		public ServiceRequest<ServiceResponseEmpty> UpdateDeckFavorite(DeckInfo deckInfo, string favoriteDeckId)
		{
			// Sends the deck together with the id to store as the favorite.
			ServiceRequestUpdateDeckFavorite request = new ServiceRequestUpdateDeckFavorite()
			{
				Deck = deckInfo,
				FavoriteDeckId = favoriteDeckId,
			};
			
			return Put<ServiceRequestUpdateDeckFavorite, ServiceResponseEmpty>(VersionRoutePrefix + kRouteUpdateDeckFavorite, request, AuthorizationHeader);
		}
								
		public ServiceRequest<GiftResponse> ClaimGiftReward(String messageId)
		{
			ServiceRequestEmpty request = new ServiceRequestEmpty();
			
			// The message id fills {0} in the prefixed template; the POST body is empty.
			return Post<ServiceRequestEmpty, GiftResponse>(string.Format(VersionRoutePrefix + kClaimGiftReward, messageId), request, AuthorizationHeader);
		}
		
		public ServiceRequest<MagicContext> ClaimDailyReward()
		{
			// Claiming the daily reward is a GET that returns the updated MagicContext.
			return Get<MagicContext>(VersionRoutePrefix + kClaimDailyReward, AuthorizationHeader);
		}

		public ServiceRequest<MessageResponse> GetMessages()
		{
			return Get<MessageResponse>(VersionRoutePrefix + kGetMessage, AuthorizationHeader);
		}
		
		public ServiceRequest DeleteMessage(String messageId)
		{
			// DELETE with no body; the message id is placed in the route.
			String route = string.Format(VersionRoutePrefix + kDeleteMessage, messageId);
			return Delete(route, AuthorizationHeader);
		}
		
		public ServiceRequest DeleteProfile()
		{
            // Calls the QA reset route.
            return Delete(VersionRoutePrefix + kRoutePlayerDelete, AuthorizationHeader);
		}

        public ServiceRequest<ServiceResponseEmpty> UnlockAllCards()
		{
            ServiceRequestEmpty request = new ServiceRequestEmpty();
            return Put<ServiceRequestEmpty, ServiceResponseEmpty>(VersionRoutePrefix + kRouteUnlockAllCards, request, AuthorizationHeader);
		}
		
        public ServiceRequest<ServiceResponseEmpty> AddCurrency(int amount, string currencyType)
		{
			// The amount is sent as Operation, alongside the currency type, to the QA currency
			// route.
			ServiceAddCurrency request = new ServiceAddCurrency()
			{
				Currency = currencyType,
				Operation = amount,
			};
			
			return Put<ServiceAddCurrency, ServiceResponseEmpty>(VersionRoutePrefix + kRouteCurrency, request, AuthorizationHeader);
		}
		
		public ServiceRequest<ServiceResponseStartGame> StartEncounter(string encounterId, string planeswalkerId, string deckId, bool bDoNotConsiderPlaneswalker)
		{
			// A missing or non-numeric deck id becomes 0, but planeswalkerId goes through
			// int.Parse, which throws on null or non-numeric input before any request is made.
			int iDeckId = 0;
			int.TryParse(deckId, out iDeckId);

			ServiceRequestStartGame request = new ServiceRequestStartGame()
			{
				PlaneswalkerId = int.Parse(planeswalkerId),
				DeckId = iDeckId,
				DoNotConsiderPlaneswalker = bDoNotConsiderPlaneswalker,
			};
			
			return Post<ServiceRequestStartGame, ServiceResponseStartGame>(string.Format(VersionRoutePrefix + kRouteEncounter, encounterId), request, AuthorizationHeader);
		}

		public ServiceRequest<ServiceResponseEndGame> EndEncounter(string encounterId, int planeswalkerId, int damageTaken, List<string> completedObjectiveIds, bool win, string planeswalkerColors)
		{			
			ServiceRequestEndGame request = new ServiceRequestEndGame()
			{
				PlaneswalkerId = planeswalkerId,
				DamagesTaken = damageTaken,
				CompletedObjectivesId = completedObjectiveIds,
				Win = win,
				PlaneswalkerColors = planeswalkerColors,
			};
			
			// Ends the encounter with a DELETE carrying a body, on the same path StartEncounter
			// POSTs to.
			return Delete<ServiceRequestEndGame, ServiceResponseEndGame>(string.Format(VersionRoutePrefix + kRouteEncounterEnd, encounterId), request, AuthorizationHeader);
		}

		public ServiceRequest<ServiceResponseRegeneratePlaneswalker> RegeneratePlaneswalker(string planeswalkerId)
		{
			ServiceRequestRegeneratePlaneswalker request = new ServiceRequestRegeneratePlaneswalker()
			{
				PlaneswalkerId = int.Parse(planeswalkerId),
			};
			
			return Put<ServiceRequestRegeneratePlaneswalker, ServiceResponseRegeneratePlaneswalker>(VersionRoutePrefix + kRoutePlaneswalkerRegenerate, request, AuthorizationHeader);
		}

		public ServiceRequest<MagicContext> ClaimReward(string id)
		{
			// Claiming by id is a GET; the id fills {0}.
			return Get<MagicContext>(string.Format(VersionRoutePrefix + kRouteRewardClaim, id), AuthorizationHeader);
		}

		public ServiceRequest<ServerExtendedUserEvents> GetPlayerGameEvents()
		{
			return Get<ServerExtendedUserEvents>(VersionRoutePrefix + kRouteGetUserEventsV2, AuthorizationHeader);
		}
		
		public ServiceRequest<ServiceResponseGetEvents> GetGameEvents()
		{
			return Get<ServiceResponseGetEvents>(VersionRoutePrefix + kRouteGetEvents, AuthorizationHeader);
		}
		
		public ServiceRequest<ServerExtendedUserEvent> JoinEvent(string eventId)
		{
			// Joining sends an empty POST and returns the player's event record.
			return Post<ServiceRequestEmpty, ServerExtendedUserEvent>(string.Format(VersionRoutePrefix + kRouteEventJoinV2, eventId), new ServiceRequestEmpty(), AuthorizationHeader);
		}
		
		public ServiceRequest<ServiceResponseEventMatch> GetMatch(string eventId, string nodeId)
		{
			// Event id fills {0} and node id fills {1}.
			string sRoute = string.Format(VersionRoutePrefix + kRouteEventMatchV2, eventId, nodeId);
			return Get<ServiceResponseEventMatch>(sRoute, AuthorizationHeader);
		}
		
		public ServiceRequest<ServiceResponseLeaderboardTeams> GetEventScores(string eventId)
		{
			string sRoute = string.Format(VersionRoutePrefix + kRouteEventGetScores, eventId);
			return Get<ServiceResponseLeaderboardTeams>(sRoute, AuthorizationHeader);
		}
		
		public ServiceRequest<ServiceResponseEndBattle> EndEventEncounter(GameStats gameStats, bool bDoNotConsiderPlaneswalker) 
		{
			ServiceRequestEndBattle request = new ServiceRequestEndBattle(){
				GameStats = gameStats,
				DoNotConsiderPlaneswalker = bDoNotConsiderPlaneswalker,
			};
			
			// The route has no placeholders, so it is fixed; the battle is identified only by what
			// the body and headers carry.
			return Delete<ServiceRequestEndBattle, ServiceResponseEndBattle>(string.Format(VersionRoutePrefix + kRouteEndEventBattle), request, AuthorizationHeader);
		}

		public ServiceRequest<ServiceResponseEmpty> SendEncounterStatistics(string sEventId, string sPlayerId, string sOpponentId, bool bIsWinner, int iPlayerTeam, List<string> lPlayerCardStaticIds, List<string> lOpponentCardStaticIds, int iNumRounds, 
		                                                                    bool bAbandoned, string sPlayerPlaneswalkerStaticId, string sOpponentPlaneswalkerStaticId, int iPlayerPlaneswalkerLevel, int iOpponentPlaneswalkerLevel, int iPlayerTier, GameStats pPlayerGameStats, GameStats pOpponentGameStats, bool bIsEventFinished)
		{
			// Copies every argument into the body; only the event id goes into the route instead.
			ServiceSendEncounterStatistics request = new ServiceSendEncounterStatistics()
			{
				PlayerId = sPlayerId,
				OpponentId = sOpponentId,
				IsWinner = bIsWinner,
				PlayerTeam = iPlayerTeam,
				PlayerCardStaticIds = lPlayerCardStaticIds,
				OpponentCardStaticIds = lOpponentCardStaticIds,
				NumRounds = iNumRounds,
				Abandoned = bAbandoned,
				PlayerPlaneswalkerStaticId = sPlayerPlaneswalkerStaticId,
				OpponentPlaneswalkerStaticId = sOpponentPlaneswalkerStaticId,
				PlayerPlaneswalkerLevel = iPlayerPlaneswalkerLevel,
				OpponentPlaneswalkerLevel = iOpponentPlaneswalkerLevel,
				PlayerTier = iPlayerTier,
                PlayerGameStats = pPlayerGameStats,
                OpponentGameStats = pOpponentGameStats,
                IsEventFinished = bIsEventFinished
			};
			
			string sRoute = string.Format(VersionRoutePrefix + kRouteSendEncounterStatistics, sEventId);
			return Post<ServiceSendEncounterStatistics, ServiceResponseEmpty>(sRoute, request, AuthorizationHeader);
		}
		
		public ServiceRequest<ServiceResponseStartBattle> StartEventEncounter(string planeswalkerId, string opponentId, string nodeId, string eventId, string chapterId, bool bDoNotConsiderPlaneswalker) 
		{
			int pwId = 0;
			// A non-numeric planeswalker id is logged and the request continues with id 0.
			if(int.TryParse(planeswalkerId, out pwId) == false)
			{
				Debug.Log("Todo: event duel decks pw id");
			}

			ServiceRequestStartBattle request = new ServiceRequestStartBattle()
			{
				PlaneswalkerId = pwId,
				OpponentId = string.IsNullOrEmpty(opponentId) ? 0 : int.Parse(opponentId),
				BattleId = nodeId,
				ChapterId = chapterId,	
				DoNotConsiderPlaneswalker = bDoNotConsiderPlaneswalker,
			};
			
			return Post<ServiceRequestStartBattle, ServiceResponseStartBattle>(string.Format(VersionRoutePrefix + kRouteStartEventBattle, eventId), request, AuthorizationHeader);
		}

		public ServiceRequest<ServerExtendedUserEvent> GetUserEvent(string eventId)
		{
			// GET on the userevents/{0} path; the int overload below reads the same route.
			return Get<ServerExtendedUserEvent>(string.Format(VersionRoutePrefix + kRouteUpdateEvent, eventId), AuthorizationHeader);
		}
		
		public ServiceRequest<ServiceResponseEndEvent> EndEvent(string eventId)
		{
			ServiceRequestEmpty request = new ServiceRequestEmpty();
			// DELETE on the same userevents/{0} path that GetUserEvent reads and UpdateEventTeams
			// PUTs to.
			return Delete<ServiceRequestEmpty, ServiceResponseEndEvent>(string.Format(VersionRoutePrefix + kRouteEndEvent, eventId), request, AuthorizationHeader);
		}

		public ServiceRequest<ServiceResponseUpdateTeam> UpdateEventTeams(string eventId, int iTeam, List<int> lOpponentTeams)
		{
			// Sends the player's team and the list of opponent teams.
			ServiceRequestUpdateTeam request = new ServiceRequestUpdateTeam()
			{
				Team = iTeam,
				OpponentTeam = lOpponentTeams,
			};

			return Put<ServiceRequestUpdateTeam, ServiceResponseUpdateTeam>(string.Format(VersionRoutePrefix + kRouteUpdateEvent, eventId), request, AuthorizationHeader);
		}

		public ServiceRequest<ServiceResponseEndEvent> ClaimEvent(string eventId)
		{
			ServiceRequestEmpty request = new ServiceRequestEmpty();
			return Post<ServiceRequestEmpty, ServiceResponseEndEvent>(string.Format(VersionRoutePrefix + kRouteClaimEvent, eventId), request, AuthorizationHeader);
		}

		public ServiceRequest<ServiceResponseGetCustomEvent> GetCustomEvent(PromotionType ePromotionType, string sSegment)
		{
			// The enum is cast to its integer value before formatting, and the prefix is added
			// afterwards. Example: a value of 2 with segment "A" gives "v1/customevents/2/A".
			string sRoute = string.Format(kRouteCustomEvent, ((int)ePromotionType).ToString(), sSegment);
			return Get<ServiceResponseGetCustomEvent>(VersionRoutePrefix + sRoute, AuthorizationHeader);
		}
		
		public ServiceRequest<MagicContext> ClaimThemeDeck(string deckId)
		{
			ServiceRequestEmpty request = new ServiceRequestEmpty();
			return Post<ServiceRequestEmpty, MagicContext>(string.Format(VersionRoutePrefix + kRouteClaimThemedDeck, deckId), request, AuthorizationHeader);
		}

		public ServiceRequest<ServiceResponseEmpty> AssignPlaneswalkerToNode(Planeswalker planeswalker, string nodeId, string eventId)
		{
			// Only the planeswalker's static id is sent; the event id fills {0} and the node id
			// fills {1}.
			ServiceRequestEventAssignPlaneswalker request = new ServiceRequestEventAssignPlaneswalker()
			{
				StaticPlaneswalkerId = planeswalker.StaticId,
			};
			
			return Put<ServiceRequestEventAssignPlaneswalker, ServiceResponseEmpty>(string.Format(VersionRoutePrefix + kRouteEventAssignPlaneswalkerV2, eventId, nodeId), request, AuthorizationHeader);
		}

        public ServiceRequest AssignDeckToNodes(Deck deck, string eventId, string[] nodeIds)
		{
			ServiceRequestEventAssignDeck request = new ServiceRequestEventAssignDeck()
			{
				Deck = deck.Info,
			};
			// Joins ids with an encoded quote-comma-quote. Example: {"n1","n2"} becomes
			// n1%22%2C%22n2, and the template turns this into %5B%22n1%22%2C%22n2%22%5D, that is
			// ["n1","n2"].
			string nodesList = string.Join("%22%2C%22", nodeIds);

			return Put(string.Format(VersionRoutePrefix + kRouteEventAssignDeckV2, eventId, nodesList), request, AuthorizationHeader);
		}
		
		public ServiceRequest<ServiceResponseEmpty> AbandonEventEncounter(int damagesTaken)
		{
			// Event and story abandons send the same body with the damage taken, to different
			// routes.
			ServiceRequestAbandonBattle request = new ServiceRequestAbandonBattle()
			{
				DamagesTaken = damagesTaken
			};
			
			return Delete<ServiceRequestAbandonBattle, ServiceResponseEmpty>(VersionRoutePrefix + kRouteAbandonEventEncounter, request, AuthorizationHeader);
		}
		
		public ServiceRequest<ServiceResponseEmpty> AbandonStoryEncounter(int damagesTaken)
		{
			ServiceRequestAbandonBattle request = new ServiceRequestAbandonBattle()
			{
				DamagesTaken = damagesTaken
			};
			
			return Delete<ServiceRequestAbandonBattle, ServiceResponseEmpty>(VersionRoutePrefix + kRouteAbandonEncounter, request, AuthorizationHeader);
		}

		public ServiceRequest<CreateGuildResponse> CreateGuild(string guildName, bool isPrivate, string iconId)
		{
			// Name, privacy flag and icon id make up the whole body.
			CreateGuildRequest request = new CreateGuildRequest();
			request.Name = guildName;
			request.IsPrivate = isPrivate;
			request.IconId = iconId;

			return Post<CreateGuildRequest, CreateGuildResponse>(VersionRoutePrefix + kRouteCreateGuild, request, AuthorizationHeader);
		}

		public ServiceRequest<ModifyGuildResponse> ModifyGuild(int guildId, string guildName, bool isPrivate, string iconId, string tokenId)
		{
			// Besides name, privacy and icon, the body carries a token id; the guild id goes into
			// the route.
			ModifyGuildRequest request = new ModifyGuildRequest();
			request.Name = guildName;
			request.IsPrivate = isPrivate;
			request.IconId = iconId;
			request.TokenId = tokenId;
			
			string route = string.Format(kRouteModifyGuild, guildId);
			return Put<ModifyGuildRequest, ModifyGuildResponse>(VersionRoutePrefix + route, request, AuthorizationHeader);
		}

		public ServiceRequest<ModifyGuildResponse> ModifyGuildLeaderRequest(int guildId, int iPlayerId)
		{
			// Request
			ModifyGuildLeaderRequest request = new ModifyGuildLeaderRequest();
			// The new leader's player id goes in the body and the guild id in the route.
			request.PlayerId = iPlayerId;
			
			// Route
			string route = string.Format(kRouteGuildChangeLeader, guildId);
			
			// Result
			return Put<ModifyGuildLeaderRequest, ModifyGuildResponse>(VersionRoutePrefix + route, request, AuthorizationHeader);
		}

		public ServiceRequest<JoinGuildResponse> JoinGuild(int guildId)
		{
			// Empty join request; the guild id in the route selects the guild.
			JoinGuildRequest request = new JoinGuildRequest();
			string route = string.Format(kRouteJoinGuild, guildId);
			return Post<JoinGuildRequest, JoinGuildResponse>(VersionRoutePrefix + route, request, AuthorizationHeader);
		}

		public ServiceRequest<LeaveGuildResponse> LeaveGuild(int guildId, int playerToKickId)
		{
			LeaveGuildRequest request = new LeaveGuildRequest();
			// The given player id is sent in the body to the guild's leave route.
			request.PlayerId = playerToKickId;
			string route = string.Format(kRouteLeaveGuild, guildId);
			return Post<LeaveGuildRequest, LeaveGuildResponse>(VersionRoutePrefix + route, request, AuthorizationHeader);
		}

		public ServiceRequest<GetGuildDataResponse> GetGuildData(int guildId)
		{
			string route = string.Format(kRouteGetGuildData, guildId);
			return Get<GetGuildDataResponse>(VersionRoutePrefix + route, AuthorizationHeader);
		}

		public ServiceRequest<GetGuildLogResponse> GetGuildLog(int guildId, int start, int max)
		{
			// Example: guild 7, start 0, max 20 give "v2/guilds/7/logs?start=0&max=20".
			string route = string.Format(kRouteGuildLog, guildId, start, max);
			return Get<GetGuildLogResponse>(VersionRoutePrefix + route, AuthorizationHeader);
		}

		public ServiceRequest<SearchGuildsResponse> GetGuildsByName(string guildName)
		{
			// The name is formatted straight into the query string.
			string route = string.Format(kRouteSearchByName, guildName);
			return Get<SearchGuildsResponse>(VersionRoutePrefix + route, AuthorizationHeader);
		}

		public ServiceRequest<SearchGuildsResponse> GetGuildsByRandom()
		{
			// Same path as guild creation, but read with GET.
			string route = kRouteSearchByRandom;
			return Get<SearchGuildsResponse>(VersionRoutePrefix + route, AuthorizationHeader);
		}

		public ServiceRequest<SearchGuildsResponse> GetGuildsByRank(int startIndex, bool isFull)
		{
			// A bool formats as "True" or "False", so (40, false) gives
			// "v2/guilds?sortBy=rank&start=40&isFull=False".
			string route = string.Format(kRouteSearchByRank, startIndex, isFull);
			return Get<SearchGuildsResponse>(VersionRoutePrefix + route, AuthorizationHeader);
		}

		public ServiceRequest<GetPlayerGuildResponse> GetPlayerGuildData()
		{
			// With no account id this reads the current player's guild; the overload below reads
			// another account's.
			return Get<GetPlayerGuildResponse>(VersionRoutePrefix + kRouteGetPlayerGuild, AuthorizationHeader);
		}

		public ServiceRequest<GetPlayerGuildResponse> GetPlayerGuildData(string sAccountId)
		{
			return Get<GetPlayerGuildResponse>(VersionRoutePrefix + string.Format(kRouteGetGuildOfPlayer, sAccountId), AuthorizationHeader);
		}

		
		public ServiceRequest<ServerUserLeaderboard> GetGuildGlobalLeaderboard()
		{
			return Get<ServerUserLeaderboard>(VersionRoutePrefix + kRouteGetGuildGlobalLeaderboard, AuthorizationHeader);
		}

		public ServiceRequest<ServerUserLeaderboard> GetGuildEventLeaderboard(int eventId)
		{
			// Resolves to the same path as GetGuildMemberEventLeaderboard for the same event id.
			string route = string.Format(kRouteGetGuildEventLeaderboard, eventId);
			return Get<ServerUserLeaderboard>(VersionRoutePrefix + route, AuthorizationHeader);
		}

		public ServiceRequest<ServerUserLeaderboard> GetGuildMemberEventLeaderboard(int eventId)
		{
			string route = string.Format(kRouteGetGuildMemberEventLeaderboard, eventId);
			return Get<ServerUserLeaderboard>(VersionRoutePrefix + route, AuthorizationHeader);
		}

		public ServiceRequest<ServerExtendedUserEvent> GetUserEvent(int eventId)
		{
			// Int overload of GetUserEvent; it builds the same userevents route.
			string route = string.Format(kRouteUpdateEvent, eventId);
			return Get<ServerExtendedUserEvent>(VersionRoutePrefix + route, AuthorizationHeader);
		}

		public ServiceRequest<ServiceResponseEmpty> SetPlayerName(string playername)
		{
			// The new name is the only field in the body.
			ServiceRequestChangeName request = new ServiceRequestChangeName()
			{
				Name = playername
			};
			
			return Put<ServiceRequestChangeName, ServiceResponseEmpty>(VersionRoutePrefix + kRouteSetPlayerName, request, AuthorizationHeader);
		}

		public ServiceRequest<ServiceResponseRetrieveProfile> UpdatePlayerCustomData(PRIDEREN.Data.PlayerCustomData pCustomData)
		{
			ServiceRequestUpdatePlayerCustomData request = new ServiceRequestUpdatePlayerCustomData()
			{
				CustomData = pCustomData
			};

			// The PUT returns the refreshed profile.
			return Put<ServiceRequestUpdatePlayerCustomData, ServiceResponseRetrieveProfile>(VersionRoutePrefix + kRoutePlayerCustomizations, request, AuthorizationHeader);
		}

		public ServiceRequest<ServiceResponseEmpty> SetTutorial(TutorialInfo info)
		{
			ServiceRequestTutorial request = new ServiceRequestTutorial()
			{
				Tutorial = info
			};
			
			return Put<ServiceRequestTutorial, ServiceResponseEmpty>(VersionRoutePrefix + kRouteTutorial, request, AuthorizationHeader);
		}
        
        public ServiceRequest<ServiceResponseConvertDuplicateCards> ConvertDuplicateCards()
		{
            ServiceRequestEmpty request = new ServiceRequestEmpty();
			// Duplicate conversion goes through the salvage route, with an empty body.
			return Put<ServiceRequestEmpty, ServiceResponseConvertDuplicateCards>(VersionRoutePrefix + kRouteConvertDuplicateCards2, request, AuthorizationHeader);
		}

		public ServiceRequest<ServiceResponseRetrieveProfile> AcceptTerms(bool bAccept)
		{
			// Reuses the name-change body; Name holds bool.ToString(), that is "True" or "False".
			ServiceRequestChangeName request = new ServiceRequestChangeName()
			{
				Name = bAccept.ToString()
			};

			return Put<ServiceRequestChangeName, ServiceResponseRetrieveProfile>(VersionRoutePrefix + kRouteSetPlayerAgreement, request, AuthorizationHeader);
		}
		
		public ServiceRequest<ServiceResponseReferralCodeValidation> ValidateReferralCode(string code)
		{
			ServiceRequestEmpty request = new ServiceRequestEmpty();
			// The code goes into the route and the POST body is empty.
			string route = string.Format(kRouteReferralCode, code);

			return Post<ServiceRequestEmpty, ServiceResponseReferralCodeValidation>(VersionRoutePrefix + route, request, AuthorizationHeader);
		}
		
		public ServiceRequest<ServiceResponseReferralInvite> ValidateReferralInvite()
		{
			ServiceRequestEmpty request = new ServiceRequestEmpty();

			// The empty POST is sent to the invite route.
			return Post<ServiceRequestEmpty, ServiceResponseReferralInvite>(VersionRoutePrefix + kRouteRefrralInvite, request, AuthorizationHeader);
		}

        public ServiceRequest<MagicContext> CraftBooster(FormatType format, ManaColor color, Rarity rarity, bool noDuplicates)
        {
            // Format, color, rarity and the no-duplicates flag define the booster to craft.
            CraftRequest request = new CraftRequest()
            {
                Format = format,
                Color = color,
                Rarity = rarity,
                NoDuplicates = noDuplicates,
            };

            return Post<CraftRequest, MagicContext>(VersionRoutePrefix + CraftBoosterRoute, request, AuthorizationHeader);
        }

		public ServiceRequest<ServiceResponseGetSdChanges> GetSdChanges(int iVersion)
		{
			// The data version number fills {0} in the override-push route.
			string route = string.Format(VersionRoutePrefix + kRouteGetSdChanges, iVersion);
			return Get<ServiceResponseGetSdChanges>(route, AuthorizationHeader);
		}
    }
}
