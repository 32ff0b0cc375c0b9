/*
 * Static coroutines wrap backend promises for starting, ending and abandoning encounters and for
 * sending match statistics. Each creates an Active status and registers fulfilled and failed
 * callbacks that replace it. It then yields that status each step while it is active, and yields
 * the final one once more so the caller sees the outcome. The success callbacks update the shared
 * profile and inventory before marking success. EndEncounter also totals the rewards for completed
 * objectives from the static databases, and builds card progress through
 * CreatePlayerProgressParameters.
 */
namespace PRIDEREN.Service
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using PRIDEREN.Data;
    using PRIDEREN.Model;
    using PRIDEREN.Controller;
    using UnityEngine;
    using Magic.Backend;
    using PRIDEREN.View;
    using PRIDEREN.Utilities;


    public static class GameService
    {

        public static IEnumerator<IServiceRequestStatus> StartEncounter(Encounter encounter)
        {
            // A null encounter or empty id yields one error status and stops before any backend
            // call.
            if (encounter == null || string.IsNullOrEmpty(encounter.Id))
            {
                yield return ServiceRequestStatus.CreateError("[NetworkGameService] Null encounter");
                yield break;
            }

            bool bIgnorePlaneswalker = encounter.Data.DoNotConsiderPlaneswalker;

            ServiceRequestStatus status = ServiceRequestStatus.Active;

            // SelectedPlaneswalker and SelectedDeck are dereferenced without checks, so both must
            // be set.
            Backend.ServerPromise<ServiceResponseStartGame> promise = ApplicationContextProxy.Backend.StartEncounter(encounter.Id, encounter.SelectedPlaneswalker.Id,
                encounter.SelectedDeck.Info.Id, bIgnorePlaneswalker);

            // PREPARE
            promise.AddFulfilled((payload) =>
            {
                // The profile and inventory are updated before the status turns to success, so a
                // caller reacting to success already sees the new data.
                ProfileService.SetProfile(payload.Profile);
				ProfileService.UpdateInventory(payload.Planeswalker);
                status = ServiceRequestStatus.CreateSuccess(payload);
            });
           
            promise.AddFailed((reason) =>
            {
                Debug.LogError(reason);
                status = ServiceRequestStatus.CreateError(reason);
            });

            // The loop relies on a callback replacing the captured status variable. If neither
            // callback runs, this keeps yielding Active.
            while(status.IsActive)
            {
                yield return status;                
            }

            // The finished status, success or error, is yielded once more after the loop.
            yield return status;
        }

        public static IEnumerator<IServiceRequestStatus> EndEncounter
            (Encounter encounter, Planeswalker planeswalker, List<EncounterObjective> completedObjectives, bool win)
        {
            // completedObjectives is not null-checked, and a null list throws at Count.
            if (encounter == null)
            {
                yield return ServiceRequestStatus.CreateError("No active encounter");
                yield break;
            }

            List<string> completedObjectiveIds = new List<string>();
            for (int i = 0; i < completedObjectives.Count; ++i)
            {
                completedObjectiveIds.Add(completedObjectives[i].Id);
            }

            ServiceRequestStatus status = ServiceRequestStatus.Active;

            // Int32.Parse throws FormatException when planeswalker.Id is not a numeric string.
            Backend.ServerPromise<ServiceResponseEndGame> promise = ApplicationContextProxy.Backend.EndEncounter(encounter.Id, Int32.Parse(planeswalker.Id),
                planeswalker.DamageTaken, completedObjectiveIds, win, encounter.PlaneswalkerColors);
            
            
            // PREPARE
            promise.AddFulfilled((payload) =>
            {
                ProfileService.SetProfile(payload.Profile);

                EncounterResult encounterResult = new EncounterResult
				{
					MasteredCardIds = payload.MasteredCardIds
				};

                ApplicationContextProxy.UserProfile.RebuildModels(false, false, false);
                ProfileService.UpdateInventory(payload.Inventory);

                // Totals start at zero and add up every reward of every completed objective.
                encounterResult.SoftCurrencyEarned = 0;
                encounterResult.HardCurrencyEarned = 0;
                encounterResult.ExperienceEarned = 0;

                IEncounterDatabase encounterDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IEncounterDatabase>();
                IGameEventDatabase gameEventDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameEventDatabase>();

                foreach (var completedObjective in completedObjectives)
                {
                    RewardsData rewardData;
                    // Event encounters read rewards from the game event database, and all other
                    // encounters from the encounter database. Example: two objectives that each
                    // grant 50 soft currency give SoftCurrencyEarned 100.
                    if (encounter.IsPartOfAnEvent)
                    {
                        rewardData = gameEventDatabase.GetGameEventReward(completedObjective.RewardRef);
                    }
                    else
                    {
                        rewardData = encounterDatabase.GetEncounterReward(completedObjective.RewardRef);
                    }

                    List<RewardData> rewards = rewardData.Rewards;
                    foreach (RewardData reward in rewards)
                    {
                        // Reward types other than the four listed add nothing to the result.
                        switch (reward.RewardType)
                        {
                            case RewardType.CurrencySoft:
                                encounterResult.SoftCurrencyEarned += reward.Amount;
                                break;
                            case RewardType.CurrencyHard:
                                encounterResult.HardCurrencyEarned += reward.Amount;
                                break;
                            case RewardType.CurrencyElite:
                                encounterResult.EliteCurrencyEarned += reward.Amount;
                                break;
                            case RewardType.Xp:
                                encounterResult.ExperienceEarned += reward.Amount;
                                break;
                        }
                    }
                }

                // NOTE: only SP for now
                encounterResult.NextEncounter = encounter.Next;
                // Tutorial encounters get no progress parameters.
                if(!encounter.IsTutorial)
                {
                    encounterResult.PlayerProgressParameters = CreatePlayerProgressParameters(payload.XpChanges, payload.Inventory);
                }
                
                status = ServiceRequestStatus.CreateSuccess(encounterResult);
            });

            promise.AddFailed((reason) =>
            {
                Debug.LogError(reason);
                status = ServiceRequestStatus.CreateError(reason);
            });

            while (status.IsActive == true)
            {
                yield return status;
            }

            yield return status;
        }

		/// <summary>
		/// Returns null when there are no XP changes. Only entries with source "XpSource_CardXp"
		/// count: each of their sources adds one card entry and adds its XP to the total, so
		/// sources of 30 and 20 give m_iTotalExp 50 and two entries. Inventory cards not already
		/// listed are then added as mastered, with no XP earned, when their XP reaches the
		/// requirement for their rarity.
		/// </summary>
		public static PlayerProgressParameters CreatePlayerProgressParameters(List<ServerExpItem> lExpChanges, List<ServerItem> lInventory)
		{
			PlayerProgressParameters progressParameters = null;
			if(lExpChanges != null && lExpChanges.Count > 0)
			{
				progressParameters = new PlayerProgressParameters();
				foreach(ServerExpItem currentItem in lExpChanges)
				{
					if(currentItem.Source_id == "XpSource_CardXp")
					{
						foreach(ServerExpSourceItem source in currentItem.Sources)
						{
							CardsExpData data = new CardsExpData();
							ServerExpSourceData sourceData = source.SourceData;
							int iExpReceived = sourceData.Xp_received;
							data.m_sId = sourceData.Static_id;
							data.m_bMastered = sourceData.Mastered;
							data.m_iExpEarned = iExpReceived;
							progressParameters.m_iTotalExp += iExpReceived;
							progressParameters.m_lCardsProgress.Add(data);
						}
					}
				}

				// The inventory is scanned only when there were XP changes, because
				// progressParameters exists only then.
				if(lInventory != null)
				{
					foreach(ServerItem currentItem in lInventory)
					{
						// Get static_id, search it in the list and if not found do this:
						string sStaticId = currentItem.Static_id;
						if(currentItem.Type == "card")
						{
							// The Exists check keeps a card already reported by an XP source from
							// being added twice.
							if(progressParameters.m_lCardsProgress.Exists(obj => obj.m_sId == sStaticId) == false)
							{
								// Every inventory card is expected to be in the user's collection,
								// since collectionCard is used without a null check.
								CollectionCard collectionCard = ApplicationContextProxy.UserProfile.Collection.GetCardByStaticId(sStaticId);
								int iCardXp = collectionCard.Xp;
								int iCardRequiredExp = GameUtility.GetCardRequiredExp(collectionCard.Data.Rarity);
								// Example: a card with 100 XP and a rarity requirement of 100 is
								// added as mastered, with m_iExpEarned left at its default.
								if(iCardXp >= iCardRequiredExp)
								{
									CardsExpData cardsProgress = new CardsExpData();
									cardsProgress.m_bMastered = true;
									cardsProgress.m_sId = sStaticId;
									progressParameters.m_lCardsProgress.Add(cardsProgress);
								}
							}
						}
					}
				}
			}

			return progressParameters;
		}

		/// <summary>
		/// Forwards every argument unchanged to the backend. Failure is only logged as a warning,
		/// and no profile data is touched.
		/// </summary>
		public static IEnumerator<IServiceRequestStatus> SendEncounterStatistics(string sEventId, string sPlayerId, string sOpponentId, bool bIsWinner, int iPlayerTeam, List<string> lPlayerCardIds, List<string> lOpponentCardIds, int iNumRounds, bool bAbandoned, string sPlayerPlaneswalkerStaticId, string sOpponentPlaneswalkerStaticId, int iPlayerPlaneswalkerLevel, int iOpponentPlaneswalkerLevel, int iPlayerTier, GameStats pPlayerGameStats, GameStats pOpponentGameStats, bool bIsEventFinished)
		{
			ServiceRequestStatus status = ServiceRequestStatus.Active;
			Backend.ServerPromise pPromise = ApplicationContextProxy.Backend.SendEncounterStatistics(sEventId, sPlayerId, sOpponentId, bIsWinner, iPlayerTeam, lPlayerCardIds, lOpponentCardIds, iNumRounds, bAbandoned, sPlayerPlaneswalkerStaticId, sOpponentPlaneswalkerStaticId, iPlayerPlaneswalkerLevel, iOpponentPlaneswalkerLevel, iPlayerTier, pPlayerGameStats, pOpponentGameStats, bIsEventFinished);
			pPromise.AddFulfilled((sPayload) =>
			                      {
				status = ServiceRequestStatus.CreateSuccess(sPayload);
			});
			pPromise.AddFailed((sReason) =>
			                   {
				status = ServiceRequestStatus.CreateError(sReason);
				Debug.LogWarning("[NetworkProfilesService] Send Encounter Statistics error : " + sReason);
			});

			while(status.IsActive)
			{
				yield return status;
			}

			yield return status;
		}

        /// <summary>
        /// On success the user profile models are rebuilt before the payload is reported.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> AbandonStoryEncounter(int damagesTaken)
        {
            ServiceRequestStatus status = ServiceRequestStatus.Active;

            Backend.ServerPromise promise = ApplicationContextProxy.Backend.AbandonStoryEncounter(damagesTaken);

            promise.AddFulfilled((payload) =>
            {
                ApplicationContextProxy.UserProfile.RebuildModels(false, false, false);
                status = ServiceRequestStatus.CreateSuccess(payload);
            });

            promise.AddFailed((reason) =>
            {
                Debug.LogError(reason);
                status = ServiceRequestStatus.CreateError(reason);
            });

            while (status.IsActive)
            {
                yield return status;
            }

            yield return status;
        }

    }
}
