/*
 * Each request method starts a backend call that returns a promise, and wraps it in a coroutine,
 * either through Wait or an inline copy of it. Fulfilled handlers apply the answer before success
 * is reported. SetProfile writes profile fields, SetInventory replaces the cached s_inventory, and
 * UpdateInventory merges partial answers into that cache. A full load must therefore fill
 * s_inventory before partial updates are meaningful. Deck edits stay local until SaveDeck sends
 * them.
 */
using System;
using System.Collections.Generic;
using Magic.Backend;
using Lorrorio.Unity.AssetBundleManager.Promises;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service.Generic;
using UnityEngine;

namespace PRIDEREN.Service
{
    /// <summary>
    /// The player's profile on the server: each request is a coroutine that yields Active until the
    /// backend answers, applies the answer to the user profile, then yields Success or Error once.
    /// </summary>
    public static class ProfileService
    {
        /// <summary>
        /// The inventory as the server last sent it.
        /// </summary>
        static InfoItems s_inventory = new InfoItems();

        /// <summary>
        /// Both callbacks write the captured status, and the loop re-reads it on every step, so the
        /// caller must keep calling MoveNext (for example once per frame) to see the final state.
        /// onFulfilled runs before the status turns Success, so state is already applied when the
        /// caller sees success. The extra yield after the loop hands back the final status exactly
        /// once.
        /// </summary>
        internal static IEnumerator<IServiceRequestStatus> Wait<T>(GenericPromise<T, ServiceRequestError> promise, Action<T> onFulfilled)
        {
            ServiceRequestStatus status = ServiceRequestStatus.Active;
            promise.AddFulfilled((payload) =>
            {
                if (onFulfilled != null)
                {
                    onFulfilled(payload);
                }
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

        /// <summary>
        /// Serves local-only actions: its first and only step yields Success.
        /// </summary>
        static IEnumerator<IServiceRequestStatus> Done()
        {
            yield return ServiceRequestStatus.Success;
        }

        /// <summary>
        /// Applies only the profile and the inventory. SetProfile ignores a null profile, and
        /// UpdateInventory ignores a null inventory.
        /// </summary>
        static void ApplyContext(MagicContext context)
        {
            SetProfile(context.Profile);
            UpdateInventory(context.Inventory);
        }

        #region Applying answers

        public static void SetProfile(ServerProfile profile)
        {
            if (profile != null)
            {
                ApplicationContextProxy.UserProfile.UpdateInfo(profile);
            }
        }

        public static void SetInventory(List<ServerItem> inventory)
        {
            // Replaces the whole cache. A null list gives an empty InfoItems, so the cache becomes
            // empty.
            s_inventory = NetworkSerializationUtilities.ConvertServerItemsToInfoItems(inventory);
            ApplicationContextProxy.UserProfile.UpdateInfoCollection(s_inventory);
        }

        /// <summary>
        /// The tutorial progress travels in the profile's properties.
        /// </summary>
        public static void SetTutorialInfo(ServerProfile profile)
        {
            UserProfileInfo info = new UserProfileInfo();
            // Parses the properties into a throwaway info and keeps only its tutorials. profile
            // must be non-null, because its Properties is read directly.
            NetworkSerializationUtilities.DeserializeProperties(profile.Properties, info);
            ApplicationContextProxy.UserProfile.UpdateInfoTutorial(info.Tutorials);
        }

        /// <summary>
        /// The items an answer carries are the ones the request changed: each replaces its entry
        /// in the last full inventory (or joins it), and the collection is rebuilt from that. A card
        /// that names the boosters it came from (a purchase's or claim's) carries the copies received,
        /// which are added to the copies held.
        /// </summary>
        public static void UpdateInventory(InfoItems items)
        {
            foreach (CardInfo card in items.Cards)
            {
                // Matches by StaticId; Find returns null for a card not held yet.
                CardInfo held = s_inventory.Cards.Find(c => c.StaticId == card.StaticId);
                CardInfo merged = CardInfo.GetCopy(card);
                // With 2 copies held and an answer card of Quantity 3 that has booster ids, the
                // merged Quantity is 5. Without booster ids, the 3 replaces the held count.
                if (held != null && card.BoosterIds != null && card.BoosterIds.Count > 0)
                {
                    merged.Quantity += held.Quantity;
                }
                // When the card is new, held is null and Remove does nothing, so the merged copy
                // is simply added.
                s_inventory.Cards.Remove(held);
                s_inventory.Cards.Add(merged);
            }
            foreach (PlaneswalkerInfo planeswalker in items.Planeswalkers)
            {
                // Planeswalkers and decks replace by Id: RemoveAll drops every earlier entry with
                // that id before the new one is added.
                s_inventory.Planeswalkers.RemoveAll(p => p.Id == planeswalker.Id);
                s_inventory.Planeswalkers.Add(planeswalker);
            }
            foreach (DeckInfo deck in items.Decks)
            {
                s_inventory.Decks.RemoveAll(d => d.Id == deck.Id);
                s_inventory.Decks.Add(deck);
            }
            // These three kinds are appended without any matching, unlike the kinds above.
            s_inventory.ClaimableRewards.AddRange(items.ClaimableRewards);
            s_inventory.FavoriteDecks.AddRange(items.FavoriteDecks);
            s_inventory.EditGuildTokenIds.AddRange(items.EditGuildTokenIds);

            // The whole cache is pushed, not just the changes. Models are rebuilt afterwards so
            // they see the merged collection.
            ApplicationContextProxy.UserProfile.UpdateInfoCollection(s_inventory);
            ApplicationContextProxy.UserProfile.RebuildModels();
        }

        /// <summary>
        /// A claimed reward leaves the last full inventory, which the collection is rebuilt from, and the collection.
        /// </summary>
        public static void RemoveClaimableReward(ClaimableRewardInfo reward)
        {
            // Removes every cached reward with that Id. The collection is updated directly rather
            // than rebuilt.
            s_inventory.ClaimableRewards.RemoveAll(r => r.Id == reward.Id);
            ApplicationContextProxy.UserProfile.Collection.RemoveClaimableReward(reward);
        }

        /// <summary>
        /// An edit guild token spent on a guild's change leaves the last full inventory, which the collection is rebuilt from.
        /// </summary>
        public static void RemoveEditGuildToken(string tokenId)
        {
            // Removes only the first matching id. The collection is not touched here.
            s_inventory.EditGuildTokenIds.Remove(tokenId);
        }

        public static void UpdateInventory(List<ServerItem> inventory)
        {
            // A null list leaves everything untouched, while an empty list still pushes the cache
            // and rebuilds the models.
            if (inventory != null)
            {
                UpdateInventory(NetworkSerializationUtilities.ConvertServerItemsToInfoItems(inventory));
            }
        }

        public static void UpdateInventory(ServerItem item)
        {
            UpdateInventory(new List<ServerItem>() { item });
        }

        #endregion

        #region Requests

        public static IEnumerator<IServiceRequestStatus> LoadProfile()
        {
            // Applies the profile, then the whole inventory, then the tutorials from the same
            // profile's properties, and rebuilds the models once at the end. This is what fills
            // s_inventory for later partial updates.
            return Wait(ApplicationContextProxy.Backend.RetrieveProfile(), (payload) =>
            {
                SetProfile(payload.Profile);
                SetInventory(payload.Inventory);
                SetTutorialInfo(payload.Profile);
                ApplicationContextProxy.UserProfile.RebuildModels();
            });
        }

        public static IEnumerator<IServiceRequestStatus> SearchPlayerById(string sId)
        {
            return Wait(ApplicationContextProxy.Backend.SearchPlayerById(sId), (payload) =>
            {
                // The other player's data goes to OtherProfile and never touches s_inventory.
                ApplicationContextProxy.OtherProfile.UpdateInfo(payload.Profile);
                ApplicationContextProxy.OtherProfile.UpdateInfoCollection(NetworkSerializationUtilities.ConvertServerItemsToInfoItems(payload.Inventory));
                ApplicationContextProxy.OtherProfile.RebuildModels();
            });
        }

        public static IEnumerator<IServiceRequestStatus> GetServerDate()
        {
            // With a null handler, nothing is applied; the caller only sees Success or Error.
            return Wait(ApplicationContextProxy.Backend.GetDate(), null);
        }

        public static IEnumerator<IServiceRequestStatus> SetPlayerName(string name)
        {
            return Wait(ApplicationContextProxy.Backend.SetPlayerName(name), null);
        }

        public static IEnumerator<IServiceRequestStatus> SetTutorial()
        {
            return Wait(ApplicationContextProxy.Backend.SetTutorial(ApplicationContextProxy.UserProfile.Tutorials), null);
        }

        public static IEnumerator<IServiceRequestStatus> AcceptTerms(bool bAccept)
        {
            return Wait(ApplicationContextProxy.Backend.AcceptTerms(bAccept), (payload) => SetProfile(payload.Profile));
        }

        public static IEnumerator<IServiceRequestStatus> UpdatePlayerCustomData(PlayerCustomData pCustomData)
        {
            return Wait(ApplicationContextProxy.Backend.UpdatePlayerCustomData(pCustomData), (payload) => SetProfile(payload.Profile));
        }

        public static IEnumerator<IServiceRequestStatus> UpdateProfileSegment()
        {
            return Wait(ApplicationContextProxy.Backend.RetrieveProfileSegment(), (payload) => ApplicationContextProxy.UserProfile.UpdateSetSegmentTag(payload.Segments));
        }

        public static IEnumerator<IServiceRequestStatus> UpdateVipPeriods()
        {
            return Wait(ApplicationContextProxy.Backend.RetrieveVipPeriods(), (payload) => SetProfile(payload.Profile));
        }

        public static IEnumerator<IServiceRequestStatus> LevelUpPlayer(string sId)
        {
            return Wait(ApplicationContextProxy.Backend.LevelUpPlayer(sId), ApplyContext);
        }

        public static IEnumerator<IServiceRequestStatus> ValidateReferralCode(string code)
        {
            return Wait(ApplicationContextProxy.Backend.ValidateReferralCode(code), null);
        }

        public static IEnumerator<IServiceRequestStatus> ReferralInvite()
        {
            return Wait(ApplicationContextProxy.Backend.ValidateReferralInvite(), null);
        }

        /// <summary>
        /// Saves the deck of a planeswalker; the server's copy of the deck replaces the local one.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> SaveDeck(Planeswalker planeswalker, Deck deck)
        {
            // planeswalker.Id is parsed as an integer when SaveDeck is called, so a non-numeric id
            // throws before any request starts.
            return Wait(ApplicationContextProxy.Backend.UpdateDeck(int.Parse(planeswalker.Id), deck.Info), (payload) =>
            {
                // The cache entry under the local id is removed first, because the deck then takes
                // the server's id. The server's deck then joins the cache through UpdateInventory,
                // which also rebuilds the models.
                s_inventory.Decks.RemoveAll(d => d.Id == deck.Info.Id);
                deck.Info.Id = payload.Deck.Id;
                InfoItems saved = new InfoItems();
                saved.Decks.Add(payload.Deck);
                UpdateInventory(saved);
            });
        }

        /// <summary>
        /// Deck edits are made on the deck and kept there until SaveDeck sends it.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> AddCardToDeck(string cardId, Deck deck)
        {
            // The edit runs immediately when the method is called, before the returned coroutine
            // is stepped; the coroutine only reports Success.
            deck.AddCard(cardId);
            return Done();
        }

        public static IEnumerator<IServiceRequestStatus> RemoveCardFromDeck(string cardId, Deck deck)
        {
            deck.RemoveCard(cardId);
            return Done();
        }

        public static IEnumerator<IServiceRequestStatus> ClearDeck(Deck deck)
        {
            deck.Clear();
            return Done();
        }

        public static IEnumerator<IServiceRequestStatus> RegeneratePlaneswalker(string planeswalkerId)
        {
            return Wait(ApplicationContextProxy.Backend.RegeneratePlaneswalker(planeswalkerId), (payload) =>
            {
                UpdateInventory(payload.Planeswalker);
                SetProfile(payload.Profile);
            });
        }

        public static IEnumerator<IServiceRequestStatus> ClaimDailyReward()
        {
            return Wait(ApplicationContextProxy.Backend.ClaimDailyReward(), ApplyContext);
        }

        public static IEnumerator<IServiceRequestStatus> ClaimThemedDeck(string deckId)
        {
            return Wait(ApplicationContextProxy.Backend.ClaimThemeDeck(deckId), ApplyContext);
        }

        /// <summary>
        /// Yields the typed status: the activity log reads the items a gift added from it.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> ClaimGiftReward(string messageId)
        {
            // This inline copy of Wait is typed to GiftResponse, so the final status exposes the
            // gift payload with its type. Profile and inventory are applied before the status
            // turns Success.
            ServiceRequestStatus<GiftResponse> status = ServiceRequestStatus<GiftResponse>.Active;
            Backend.ServerPromise<GiftResponse> promise = ApplicationContextProxy.Backend.ClaimGiftReward(messageId);
            promise.AddFulfilled((payload) =>
            {
                SetProfile(payload.Profile);
                UpdateInventory(payload.Inventory);
                status = ServiceRequestStatus<GiftResponse>.CreateSuccess(payload);
            });
            promise.AddFailed((reason) =>
            {
                Debug.LogError(reason);
                status = ServiceRequestStatus<GiftResponse>.CreateError(reason);
            });

            while (status.IsActive)
            {
                yield return status;
            }
            yield return status;
        }

        /// <summary>
        /// The player's messages go to the user profile; the payload is the activity log built
        /// from them.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> GetMessages()
        {
            ServiceRequestStatus status = ServiceRequestStatus.Active;
            Backend.ServerPromise<MessageResponse> promise = ApplicationContextProxy.Backend.GetMessages();
            promise.AddFulfilled((payload) =>
            {
                // A missing message list is passed on as an empty list, never null.
                ApplicationContextProxy.UserProfile.UpdateSetMessages(payload.Messages ?? new List<Message>());
                // The success payload is the activity log alone, not the whole response, and it is
                // null if the server omitted it.
                status = ServiceRequestStatus.CreateSuccess(payload.ActivityLog);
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

        public static IEnumerator<IServiceRequestStatus> DeleteMessage(string messageId)
        {
            return Wait(ApplicationContextProxy.Backend.DeleteMessage(messageId), null);
        }

        /// <summary>
        /// Adds currency on the server (QA), then reloads the profile that holds it.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> AddCurrency(int amount, string currencyType)
        {
            // Steps the add request by hand. Active statuses are passed on, an Error is passed on
            // and ends the sequence, and Success is swallowed so the caller never sees success
            // before the reload finishes.
            IEnumerator<IServiceRequestStatus> add = Wait(ApplicationContextProxy.Backend.AddCurrency(amount, currencyType), null);
            while (add.MoveNext())
            {
                if (add.Current.State == ServiceRequestStatusState.Error)
                {
                    yield return add.Current;
                    yield break;
                }
                if (add.Current.State == ServiceRequestStatusState.Success)
                {
                    break;
                }
                yield return add.Current;
            }

            // The reload's statuses are passed on unchanged, so the last status the caller sees is
            // the reload's Success or Error.
            IEnumerator<IServiceRequestStatus> load = LoadProfile();
            while (load.MoveNext())
            {
                yield return load.Current;
            }
        }

        #endregion
    }
}
