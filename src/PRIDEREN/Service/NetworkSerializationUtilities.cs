/*
 * Converts server payloads into client data. Inventory items are sorted by their type constant
 * into the lists of an InfoItems, most by deserializing their JSON Properties. Profile properties
 * are merged onto an existing UserProfileInfo, with lists replaced rather than appended, and dates
 * are converted to UTC. Display rewards come from the same item conversion: one entry per card,
 * planeswalker or claimable reward, plus each positive currency amount of a purchase.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using PRIDEREN.Data;
using PRIDEREN.Service.Generic;

namespace PRIDEREN.Service
{
    /// <summary>
    /// Turns what the server sends into the client's data: inventory items by their type into the
    /// collection's infos, the profile's JSON properties onto the profile info, and its dates.
    /// </summary>
    public static class NetworkSerializationUtilities
    {
        /// <summary>
        /// Returns an empty InfoItems for a null list, never null, so callers can iterate its lists
        /// directly. Each item lands in at most one list, chosen by its type, and keeps the
        /// server's order within that list.
        /// </summary>
        public static InfoItems ConvertServerItemsToInfoItems(List<ServerItem> lItems)
        {
            InfoItems items = new InfoItems();
            if (lItems == null)
            {
                return items;
            }

            foreach (ServerItem item in lItems)
            {
                switch (item.Type)
                {
                case LorrorioBackend.kInventoryItemTypeCard:
                    items.Cards.Add(JsonConvert.DeserializeObject<CardInfo>(item.Properties));
                    break;
                case LorrorioBackend.kInventoryItemTypePlaneswalker:
                    items.Planeswalkers.Add(JsonConvert.DeserializeObject<PlaneswalkerInfo>(item.Properties));
                    break;
                case LorrorioBackend.kInventoryItemTypeClaimableReward:
                    items.ClaimableRewards.Add(JsonConvert.DeserializeObject<ClaimableRewardInfo>(item.Properties));
                    break;
                case LorrorioBackend.kInventoryItemTypeEditGuildToken:
                    // Edit guild tokens keep only the item's id; their properties are not parsed.
                    items.EditGuildTokenIds.Add(item.Id);
                    break;
                case LorrorioBackend.kInventoryItemTypeDeck:
                    items.Decks.Add(JsonConvert.DeserializeObject<DeckInfo>(item.Properties));
                    break;
                case LorrorioBackend.kInventoryItemTypeFavoriteDeck:
                    items.FavoriteDecks.Add(JsonConvert.DeserializeObject<FavoriteDeckInfo>(item.Properties));
                    break;
                default:
                    // An unknown type is logged and dropped rather than failing the whole
                    // conversion.
                    UnityEngine.Debug.LogWarning("Unknown inventory item type: " + item.Type);
                    break;
                }
            }
            return items;
        }

        /// <summary>
        /// The server's profile properties are the profile info's fields as JSON; only those sent
        /// change, and a list sent replaces the one kept.
        /// </summary>
        public static void DeserializeProperties(string sProperties, UserProfileInfo info)
        {
            if (string.IsNullOrEmpty(sProperties) == false)
            {
                // PopulateObject sets only the members present in the JSON; all other members keep
                // their current values.
                JsonConvert.PopulateObject(sProperties, info, s_propertiesSettings);
            }
        }

        static readonly JsonSerializerSettings s_propertiesSettings = new JsonSerializerSettings() { ContractResolver = new ListsReplaced() };

        class ListsReplaced : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                Newtonsoft.Json.Serialization.JsonProperty property = base.CreateProperty(member, memberSerialization);
                // Any property whose type implements IList, such as a List or an array, gets
                // Replace handling. A list in the JSON then replaces the existing one instead of
                // being added to it: a list holding [1, 2] and JSON [3] ends as [3], not [1, 2,
                // 3].
                if (typeof(System.Collections.IList).IsAssignableFrom(property.PropertyType))
                {
                    property.ObjectCreationHandling = ObjectCreationHandling.Replace;
                }
                return property;
            }
        }

        public static string SerializeProperties(UserProfileInfo info)
        {
            // Uses default settings, unlike DeserializeProperties, which uses
            // s_propertiesSettings.
            return JsonConvert.SerializeObject(info);
        }

        /// <summary>
        /// The server's dates are ISO 8601 strings, read as UTC; an empty one is DateTime.MinValue.
        /// </summary>
        public static DateTime DeserializeDateValue(string sDate)
        {
            if (string.IsNullOrEmpty(sDate))
            {
                return DateTime.MinValue;
            }
            // An offset in the string is honoured: 10:00 at +02:00 becomes 08:00 UTC. A string
            // without an offset is taken as local time before conversion, and an unparsable string
            // throws.
            return DateTimeOffset.Parse(sDate, CultureInfo.InvariantCulture).UtcDateTime;
        }

        /// <summary>
        /// Rewards to show for items the server added: each card, planeswalker and claimable
        /// reward, by its static id.
        /// </summary>
        public static List<RewardData> ConvertServerItemsToRewards(List<ServerItem> lItems)
        {
            // Each reward has Amount 1, whatever quantity the card info holds. Decks, favorite
            // decks and guild tokens yield no reward. Cards and planeswalkers are identified by
            // StaticId in ProductId, and claimable rewards by Id.
            List<RewardData> rewards = new List<RewardData>();
            InfoItems items = ConvertServerItemsToInfoItems(lItems);
            foreach (CardInfo card in items.Cards)
            {
                rewards.Add(new RewardData() { ProductId = card.StaticId, RewardType = RewardType.UniqueCard, Amount = 1 });
            }
            foreach (PlaneswalkerInfo planeswalker in items.Planeswalkers)
            {
                rewards.Add(new RewardData() { ProductId = planeswalker.StaticId, RewardType = RewardType.Planeswalker, Amount = 1 });
            }
            foreach (ClaimableRewardInfo reward in items.ClaimableRewards)
            {
                rewards.Add(new RewardData() { Id = reward.Id, RewardType = RewardType.ClaimableReward, Amount = 1 });
            }
            return rewards;
        }

        /// <summary>
        /// The rewards of a purchase: the currencies it earned and the items it added.
        /// </summary>
        public static RewardsData PurchaseResultToRewardsData(PurchaseResult purchaseResult)
        {
            // Currencies come first in a fixed order (soft, hard, elite, basic), then the items. A
            // purchase without a payload yields only its currency rewards.
            RewardsData rewards = new RewardsData() { Rewards = new List<RewardData>() };
            AddCurrencyReward(rewards, RewardType.CurrencySoft, purchaseResult.SoftCurrencyEarned);
            AddCurrencyReward(rewards, RewardType.CurrencyHard, purchaseResult.HardCurrencyEarned);
            AddCurrencyReward(rewards, RewardType.CurrencyElite, purchaseResult.EliteCurrencyEarned);
            AddCurrencyReward(rewards, RewardType.CurrencyBasic, purchaseResult.BasicCurrencyEarned);
            if (purchaseResult.Payload != null)
            {
                rewards.Rewards.AddRange(ConvertServerItemsToRewards(purchaseResult.Payload.Inventory));
            }
            return rewards;
        }

        static void AddCurrencyReward(RewardsData rewards, RewardType eType, int iAmount)
        {
            // A zero or negative amount adds nothing. For example, soft 100 and hard 0 give a
            // single soft reward of 100.
            if (iAmount > 0)
            {
                rewards.Rewards.Add(new RewardData() { RewardType = eType, Amount = iAmount });
            }
        }
    }
}
