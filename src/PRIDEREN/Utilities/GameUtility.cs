/*
 * A static helper layer for a card game, backed by one scene singleton whose only instance field
 * is the menu event dispatcher used by the popup helpers. It answers store questions (discounted
 * prices, bonus reward counts, purchased groups, segment visibility, spend during a promotion),
 * runs purchase, claim and restore flows as coroutines that poll backend or transaction
 * repositories each frame, and holds card rules (evergreen display, cloning into a library,
 * split-card mana, drop odds per rarity). Several answers are cached in static fields built on
 * first use. Clear drops the experience and discount caches, while the profile's OnInfoUpdated
 * event drops the spend and purchased-group caches. Configuration reads go through
 * IGameConfigurationDatabase and fall back to defaults only when that database is absent.
 */
using PRIDEREN.Context;
using System;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Events;
using PRIDEREN.Mission;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.View;
using Solmevio.Utils;
using PathologicalGames;
using UnityEngine;
using Lorrorio.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

using EntityDiscountMap = System.Collections.Generic.Dictionary<PRIDEREN.Data.SegmentData, PRIDEREN.Utilities.GameUtility.DiscountItem>;

namespace PRIDEREN.Utilities
{
    public class GameUtility : SingletonBehaviour<GameUtility>
    {
        /// <summary>
        /// Deserialized by JsonUtility in GetPlayerRequiredExp, so it must stay [Serializable] and
        /// its public field names must match the keys in the "player_exp_requirement" configuration
        /// JSON.
        /// </summary>
        [Serializable]
        class ExpData
        {
            public string	name;
            public int		level_cap_offset;
            /// <summary>
            /// Entries are scanned in order, and the first one whose level rule accepts the
            /// requested level supplies the xp.
            /// </summary>
            public ExpDataProgression [] progression;
        }
        
        /// <summary>
        /// One row of the experience table, also filled by JsonUtility, so the field names are the
        /// JSON keys.
        /// </summary>
        [Serializable]
        class ExpDataProgression
        {
            /// <summary>
            /// Kept as a string and tested with OktGeneralUtility.IsValueInValidation rather than
            /// compared as a number.
            /// </summary>
            public string	level;
            public int		xp;
        }

        /// <summary>
        /// Cached result of GetPlayerSpentValue; null means it must be recomputed, and
        /// OnUserProfileInfoUpdated sets it back to null.
        /// </summary>
        private static float? m_fSpentValue = default(float?);
        /// <summary>
        /// Lazily built set of every purchase group the player has bought from; null means rebuild
        /// on the next HasPlayerPurchasedGroup call.
        /// </summary>
        private static HashSet<string> m_pPurchasedProductGroup;
        /// <summary>
        /// Cached by GetBoosterController so the scene is searched only when no live
        /// BoosterController is held.
        /// </summary>
        private static BoosterController m_pBoosterController;
        /// <summary>
        /// Set for the whole of RefreshAfterTransaction so a second call made while one is running
        /// does nothing.
        /// </summary>
        private static bool m_bIsPurchasing = false;
        /// <summary>
        /// True while a manual restore is in progress; WaitManualRestorePurchases polls it, and the
        /// platform callbacks in ManualRestorePurchases clear it.
        /// </summary>
        private static bool m_bIsRestoring = false;

        /// <summary>
        /// Instance field assigned on the scene object; the Display* helpers reach it through
        /// Instance and do nothing while it is unassigned.
        /// </summary>
        public MainMenuEventDispatcher m_pMainMenuEventDispatcher;
        
        /// <summary>
        /// Parsed experience table, filled on first use by GetPlayerRequiredExp and reset by Clear.
        /// </summary>
        private static ExpData m_pExpData = null;

        /// <summary>
        /// Discount promotions keyed by the segment a player must be tagged with; built by
        /// InitEntityDiscount and rebuilt whenever this or m_dEntityBonus is null.
        /// </summary>
        protected static Dictionary<SegmentData, DiscountItem> m_dEntityDiscount = null;
        /// <summary>
        /// Bonus-reward promotions keyed by segment, built alongside m_dEntityDiscount by
        /// InitEntityDiscount.
        /// </summary>
        protected static Dictionary<SegmentData, DiscountItem> m_dEntityBonus = null;

        /// <summary>
        /// Maps encounter keys to their shortcut values; built by InitEncounterShortcut and read by
        /// GetEncounterShortcut.
        /// </summary>
        private static Dictionary<string, string> m_dEncounterShortcutValues = null;


        #region Public Interface

        /// <summary>
        /// Removes all static data. Useful for when profile changes,
        /// or for scenarios that expect the next data set to be newly
        /// fetched from the database.
        /// </summary>
        public static void Clear()
        {
            // Clear leaves m_fSpentValue, m_pPurchasedProductGroup, the encounter shortcuts and
            // the cached booster controller as they are; the first two are reset by
            // OnUserProfileInfoUpdated instead.
            m_pExpData    = null;
            m_dEntityDiscount = null;
            m_dEntityBonus = null;
            // Setting both discount maps to null makes the next price or bonus query rebuild them
            // from configuration.
            Vip.Clear();
        }

        #region Products and Discounts
        /// <summary>
        /// Returns the fraction taken off the original price, measured against the largest of the
        /// three currency prices. Example: original 100 with prices 0, 80 and 0 gives max 80, so 1
        /// - 80/100 = 0.2. An original price of zero makes the float division yield infinity or
        /// NaN, which is why SetupProductPrice calls it only when OriginalPrice is above zero.
        /// </summary>
        public static float CalculateDiscount(int iOriginalPrice, int iSoft, int iHard, int iElite)
        {
            var max = Mathf.Max(new int[] { iSoft, iHard, iElite });
            float discountedPrice = 1 - (max/(float)iOriginalPrice);
            return discountedPrice;
        }

        /// <summary>
        /// Applies either an absolute or a fractional discount and floors the result. Example:
        /// price 100 with fraction 0 and iDiscount 10 gives 90; price 100 with fraction 0.25 and
        /// iDiscount 10 gives floor(75) = 75, because a positive fraction recomputes from the
        /// original price and leaves the absolute amount out.
        /// </summary>
        public static int CalculateDiscount(int iOriginalPrice, float fDiscount, int iDiscount = 0)
        {
            // Clamping keeps summed discounts from GetProductFinalPrice in 0..1, so the price
            // never turns negative from the fraction alone; 1.2 becomes 1 and yields 0.
            fDiscount = Mathf.Clamp01(fDiscount);

            int finalPrice = iOriginalPrice;
            finalPrice = iOriginalPrice - iDiscount;

            if (fDiscount > 0f)
            {
                finalPrice = Mathf.FloorToInt(iOriginalPrice * (1f - fDiscount));
            }

            return finalPrice;
        }

        /// <summary>
        /// Returns CurrencyType.Basic for every format value.
        /// </summary>
        public static CurrencyType GetFormatCurrency(FormatType eFormatType)
        {
            return CurrencyType.Basic;
        }

        /// <summary>
        /// Only the five currency reward types count; every other RewardType, including product and
        /// box rewards, returns false.
        /// </summary>
        public static bool IsCurrencyReward(RewardType eRewardType)
        {
            switch (eRewardType)
            {
                case RewardType.CurrencyElite:
                case RewardType.CurrencyBasic:
                case RewardType.CurrencyPremium:
                case RewardType.CurrencySoft:
                case RewardType.CurrencyHard:
                    return true;
                    
                default:
                    return false;
            }
        }

        /// <summary>
        /// Currency types map to fixed localization keys, while ClaimableReward and BoxProduct use
        /// sId to look up an entity and localize its name; any other type falls back to the enum
        /// name.
        /// </summary>
        public static string GetRewardTypeName(RewardType eRewardType, string sId)
        {
            string name = null;

            switch (eRewardType)
            {
                case RewardType.CurrencyElite:   name = Localization.GetString("General_EliteCurrency"); break;
                case RewardType.CurrencySoft:    name = Localization.GetString("General_SoftCurrency"); break;
                case RewardType.CurrencyHard:    name = Localization.GetString("General_HardCurrency"); break;
                case RewardType.CurrencyBasic:   name = Localization.GetString("General_BasicCurrency"); break;
                case RewardType.ClaimableReward:
                {
                    // Reads the ProductStoreData component directly, so sId must name a product
                    // that has one.
                    Entity product = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>().GetProduct(sId);
                    name = Localization.GetString(product.GetComponent<ProductStoreData>().NameLocKey);
                    break;
                }
                case RewardType.BoxProduct:
                {
                    Entity box = ApplicationContextProxy.StaticDatabaseLocator.Get<IBoxDatabase>().GetBox(sId);
                    name = Localization.GetString(box.Name);
                    break;
                }
                case RewardType.FavoriteDeckSlot:
                {
                    name = Localization.GetString("PlayerProfile_FavoriteDeck");
                    break;
                }
                case RewardType.VipPlan:
                {
                    name = Localization.GetString("WIP:VipPlanText");
                    break;
                }
                default: name = eRewardType.ToString(); break;
            }

            return name;
        }

        /// <summary>
        /// Returns null for a null or empty id; otherwise the reward entity for that id must exist,
        /// because GetComponent is called on it without a check.
        /// </summary>
        public static RewardsData GetEntityRewardsData(string sEntityId)
        {
            if (string.IsNullOrEmpty(sEntityId))
            {
                return null;
            }
            else
            {
                IRewardsDatabase pRewardsDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IRewardsDatabase>();
                Entity rewardEntity = pRewardsDatabase.GetReward(sEntityId);

                RewardsData rewards = rewardEntity.GetComponent<RewardsData>();

                return rewards;
            }
        }
        #endregion

        #region Cosmetics
        /// <summary>
        /// The incoming sNewPreviousItem value is not read; it is overwritten on both branches. For
        /// a VIP item the current previous item is kept when set, otherwise sItem becomes the
        /// previous item; for any other item the result is an empty string.
        /// </summary>
        public static string GetNewPreviousItemState(CustomizationItem cCustomizationItem, string sCurrentPreviousItem, string sItem, string sNewPreviousItem)
        {           
            if (cCustomizationItem.IsVIP())
            {
                sNewPreviousItem = String.Empty;
                if (String.IsNullOrEmpty(sCurrentPreviousItem))
                {
                    sNewPreviousItem = sItem;
                }
                else
                {
                    sNewPreviousItem = sCurrentPreviousItem;
                }
            }
            else
            {
                sNewPreviousItem = String.Empty;
            }

            return sNewPreviousItem;
        }
        #endregion Cosmetics

        #region Format and Color Rules
        /// <summary>
        /// Sums the ManaColor values of the list and returns the name of the enum value with that
        /// sum. An empty or null list, or any Colorless entry, gives "Colorless"; Multicolor, Void
        /// or None give "Invalid Color". A color listed twice adds its value twice, so the sum no
        /// longer matches the single-color combination.
        /// </summary>
        public static string GetColorCombinationName(List<ManaColor> lManaColor)
        {
            if (lManaColor == null || lManaColor.Count <= 0 || lManaColor.Contains( ManaColor.Colorless))
            {
                return "Colorless";
            }

            if (lManaColor.Contains(ManaColor.Multicolor) || lManaColor.Contains(ManaColor.Void) || lManaColor.Contains(ManaColor.None))
            {
                return "Invalid Color";
            }

            int iFinalValue = 0;
            foreach (ManaColor m in lManaColor)
            {
                iFinalValue += (int)m;
            }

            // The cast produces whatever ManaColor.ToString gives for the summed number, so the
            // result is readable only when the sum matches a value the enum understands.
            return ((ManaColor)iFinalValue).ToString(); ;
        }

        /// <summary>
        /// Builds the same summed value as the list overload from the counts in ManaData, adding
        /// each color once when its count is above zero. Any colorless mana wins over the colors,
        /// and a null ManaData is reported as "Invalid Color".
        /// </summary>
        public static string GetColorCombinationName(ManaData pManaData)
        {
            if (pManaData == null)
            {
                return "Invalid Color";
            }

            if(pManaData.Colorless > 0)
            {
                return "Colorless";
            }
            
            int iFinalValue = 0;
            // This list is filled nowhere; only iFinalValue carries the result.
            List<ManaColor> lManaColor = new List<ManaColor>();
            if(pManaData.Black > 0)
            {
                iFinalValue += (int)ManaColor.Black;
            }
            if(pManaData.Blue > 0)
            {
                iFinalValue += (int)ManaColor.Blue;
            }
            if(pManaData.White > 0)
            {
                iFinalValue += (int)ManaColor.White;
            }
            if(pManaData.Red > 0)
            {
                iFinalValue += (int)ManaColor.Red;
            }
            if(pManaData.Green > 0)
            {
                iFinalValue += (int)ManaColor.Green;
            }

            // With no color counts above zero the sum is 0, and the name of ManaColor value 0 is
            // returned.
            return ((ManaColor)iFinalValue).ToString();
        }
        #endregion Format and Color Rules

        #region Card

        /// <summary>
        /// Scans every customization item of the current profile for a ProfileInventory condition
        /// whose first entity id equals sCardID. The break leaves only the inner loop, so the scan
        /// continues and the last matching item in the list is returned. A null or empty id returns
        /// null without scanning.
        /// </summary>
        public static CustomizationItem GetCustomizationItemByCardStaticId(string sCardID)
        {
            CustomizationItems cCustomizationItems = ApplicationContextProxy.ApplicationContext.UserProfile.CustomizationItems;
            List<CustomizationItem> lAllCustomizationItems = cCustomizationItems.GetItems();

            CustomizationItem cRewardCardCustomizationItem = null;
            if (!String.IsNullOrEmpty(sCardID))
            {
                foreach (CustomizationItem cCustomizationItem in lAllCustomizationItems)
                {
                    foreach (ObjectiveCondition oCondition in cCustomizationItem.GetConditions())
                    {
                        // EntityIds[0] is read before the type check, so every condition of every
                        // item needs at least one entity id.
                        string objectiveEntityId = oCondition.EntityIds[0];

                        if (oCondition.ObjectiveType != ObjectiveType.ProfileInventory)
                            continue;

                        if (!String.Equals(objectiveEntityId, sCardID))
                        {
                            continue;
                        }

                        cRewardCardCustomizationItem = cCustomizationItem;
                        break;
                    }
                }
            }

            if (cRewardCardCustomizationItem != null)
            {
                return cRewardCardCustomizationItem;
            }

            return null;
        }

        /// <summary>
        /// Snapshot of owned card static ids taken by TrackInventorySalvagePurchaseStart and read
        /// by TrackInventorySalvagePurchaseFinish.
        /// </summary>
        private static List<string> m_lPlayerCardsBeforePurchase = null;
        #endregion Player Card

        #region Inventory Salvage
        /// <summary>
        /// Track for inventory salvage purchase start
        /// For now, only saving player card before purchase
        /// </summary>
        public static void TrackInventorySalvagePurchaseStart()
        {
            //we only record cards id then compare them when player finish purchase
            List<CollectionCard> lPlayerCardBeforePurchase = ApplicationContextProxy.UserProfile.Collection.OwnedCards;
            // Replaces any earlier snapshot; the list is sized up front to the current card count.
            m_lPlayerCardsBeforePurchase = new List<string>(lPlayerCardBeforePurchase.Count);
            foreach (CollectionCard card in lPlayerCardBeforePurchase)
            {
                m_lPlayerCardsBeforePurchase.Add(card.StaticId);
            }
        }

        /// <summary>
        /// track for inventory salvage purchase finish
        /// the result of this function is card id that successfully salvaged
        /// </summary>
        /// <returns>return cards id that salvaged</returns>
        public static List<string> TrackInventorySalvagePurchaseFinish(string sTransactionId)
        {
            // TrackInventorySalvagePurchaseStart must have run first: the snapshot is read for
            // every card item in the payload. Example: owned before [A, B], payload cards [B, C]
            // gives [B].
            List<string> lCardsIdThatSalvaged = new List<string>();

            ProductTransactionRepo productTransactionRepo = ApplicationContextProxy.ProductTransactionRepo;
            PurchaseResult purchaseResult = productTransactionRepo.GetProductTransactionPayload<PurchaseResult>(sTransactionId);

            List<ServerItem> lServerItem = null;

            // there are some cases where payload doesn't contains any transaction result (ex: IAP product bundle)
            // here we assume that player get no changes when there is only product claimed
            if( purchaseResult != null )
            {
                // A PurchaseResult with a null payload is treated as no inventory change, giving
                // an empty result rather than the error below.
                MagicContext magicContext = purchaseResult.Payload;

                if (magicContext != null)
                {
                    lServerItem = magicContext.Inventory;
                }
                else
                {
                    UnityEngine.Debug.Log("Payload without ServerItem");
                    lServerItem = new List<ServerItem>();
                }
            }

            // lServerItem stays null only when the repository returned no PurchaseResult for this
            // transaction.
            if (lServerItem != null)
            {
                //for each item that player got this purchase, check if it exists on player card before purchase.
                //if yes, means the card get salvaged in this purchase
                foreach (ServerItem serverItem in lServerItem)
                {
                    // Only items whose Type is the string "card" are compared; other inventory
                    // items are ignored.
                    if (serverItem.Type == "card")
                    {
                        string cardStaticId = serverItem.Static_id;
                        if (m_lPlayerCardsBeforePurchase.Contains(cardStaticId))
                        {
                            lCardsIdThatSalvaged.Add(cardStaticId);
                        }
                    }
                }
            }
            else
            {
                UnityEngine.Debug.LogError("returned payload format is not supported by TrackInventorySalvagePurchaseFinish");
            }

            return lCardsIdThatSalvaged;
        }
        #endregion Inventory Salvage

        /// <summary>
        /// Returns the highest single product revenue among purchases whose last purchase time
        /// falls inside the BoosterCraftDiscount promotion dates, or 0 when that promotion is off.
        /// The maximum is kept, not a sum. The result is cached until the profile's OnInfoUpdated
        /// fires; the three early returns of 0 are not cached, so the next call checks again.
        /// </summary>
        public static float GetPlayerSpentValue()
        {
            float spent = 0.0f;
            if (!m_fSpentValue.HasValue)
            {
                var value = 0.0;

                CustomEvent customEvent = ApplicationContextProxy.UserProfile.CurrentCustomEvent;
                if (customEvent.IsEnabled(PromotionType.BoosterCraftDiscount))
                {
                    if (ApplicationContextProxy.StaticDatabaseLocator == null)
                        return 0;
                    if (ApplicationContextProxy.UserProfile.PurchaseHistory == null)
                        return 0;
                    if (ApplicationContextProxy.UserProfile.PurchaseHistory.Purchases == null)
                        return 0;

                    List<DateRange> boosterCraftDates = customEvent.Data.Dates;
                    IProductDatabase productDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>();
                    foreach (PurchaseHistoryInfo cPurchase in ApplicationContextProxy.UserProfile.PurchaseHistory.Purchases)
                    {
                        // Server timestamps are converted before the date range test so both sides
                        // use the same clock.
                        DateTime lastPurchase = NetworkTime.UnixTimeStampToDateTimeFromServer(cPurchase.LastPurchaseTime);
                        // Only count purchases that were done during the Promotion
                        if (NetworkTime.IsInDateRangeList(boosterCraftDates, lastPurchase))
                        {
                            Entity product = productDatabase.GetProduct(cPurchase.Id);
                            if (product != null)
                            {
                                ProductIAPCostData cost = product.GetComponent<ProductIAPCostData>();
                                if (cost != null)
                                {
                                    // Math.Max keeps the largest revenue; purchases of products
                                    // missing from the database or without ProductIAPCostData add
                                    // nothing.
                                    value = System.Math.Max(value, cost.Revenue);
                                }
                            }
                        }
                    }
                }

                spent = (float)value;
                m_fSpentValue = spent;

                // Removing before adding keeps exactly one subscription even when the cache is
                // rebuilt many times.
                ApplicationContextProxy.UserProfile.OnInfoUpdated -= OnUserProfileInfoUpdated;
                ApplicationContextProxy.UserProfile.OnInfoUpdated += OnUserProfileInfoUpdated;
            }
            else
            {
                spent = m_fSpentValue.Value;
            }
            return spent;
        }

        /// <summary>
        /// Invalidates both profile-derived caches so GetPlayerSpentValue and
        /// HasPlayerPurchasedGroup recompute from the updated profile.
        /// </summary>
        protected static void OnUserProfileInfoUpdated()
        {
            m_fSpentValue = null;
            m_pPurchasedProductGroup = null;
        }

        /// <summary>
        /// Get scedule data that has been setted for this season. this method will return null if not any (this season)
        /// </summary>
        public static SalvageScheduleItemData GetSalvageScheduleItemData()
        {
            // Any exception during the configuration lookup, such as a missing
            // "salvage_schedule_indices" entry or component, is logged and leaves pScheduleData
            // null, so the method returns null.
            SalvageScheduleItemData pScheduleItemData = null;
            SalvageScheduleData pScheduleData = null;

            try
            {
                pScheduleData = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>().GetConfiguration("salvage_schedule_indices").GetComponent<SalvageScheduleData>();
            }
            catch (Exception)
            {
                UnityEngine.Debug.LogError("something null when GetSalvageScheduleItemData");
            }

            if (pScheduleData != null)
            {
                // Items are checked in order and the first whose date range contains the current
                // network time is returned.
                foreach (SalvageScheduleItemData itemData in pScheduleData.Items)
                {
                    if (NetworkTime.IsInDateRange(itemData.Date))
                    {
                        pScheduleItemData = itemData;
                        break;
                    }
                }
            }

            return pScheduleItemData;
        }

        /// <summary>
        /// Get the salvage schedule index that has been setted for current season
        /// </summary>
        public static int GetSalvageScheduleIndex()
        {
            // 0 is returned when no schedule item is active for the current date.
            int iScheduleIndex = 0;
            SalvageScheduleItemData pScheduleItemData = GetSalvageScheduleItemData();
            if( pScheduleItemData != null )
            {
                iScheduleIndex = pScheduleItemData.Index;
            }

            return iScheduleIndex;
        }
        /// <summary>
        /// Builds the set of purchase groups from the purchase history on first call, then answers
        /// from the set. Both the single PurchaseGroup and every entry of PurchaseGroups count, and
        /// null or empty names are skipped. A null or empty sGroupName returns false after the set
        /// is built.
        /// </summary>
        public static bool HasPlayerPurchasedGroup(string sGroupName)
        {
            if (m_pPurchasedProductGroup == null)
            {
                // The set is assigned before the null checks, so when they fail the empty set
                // stays cached and later calls return false without rebuilding until
                // OnUserProfileInfoUpdated clears it.
                m_pPurchasedProductGroup = new HashSet<string>();
                
                if (ApplicationContextProxy.StaticDatabaseLocator == null ||
                    ApplicationContextProxy.UserProfile.PurchaseHistory == null ||
                    ApplicationContextProxy.UserProfile.PurchaseHistory.Purchases == null)
                {
                    UnityEngine.Debug.LogWarning("fix: HasPlayerPurchasedGroup null pointer found");
                    return false;
                }
                
                IProductDatabase productDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>();
                if (productDatabase == null)
                {
                    return false;
                }

                foreach (PurchaseHistoryInfo cPurchaseHistory in ApplicationContextProxy.UserProfile.PurchaseHistory.Purchases)
                {
                    if (cPurchaseHistory == null)
                    {
                        continue;
                    }

                    Entity product = productDatabase.GetProduct(cPurchaseHistory.Id);     
                    if (product == null)
                    {
                        continue;
                    }

                    ProductStoreData storeData = product.GetComponent<ProductStoreData>();
                    if (storeData == null)
                    {
                        continue;
                    }

                    string group = storeData.PurchaseGroup;
                    if (!String.IsNullOrEmpty(group))
                    {
                        m_pPurchasedProductGroup.Add(group);
                    }
                    
                    if (storeData.PurchaseGroups != null)
                    {
                        foreach (String pGroup in storeData.PurchaseGroups)
                        {
                            if (!String.IsNullOrEmpty(pGroup))
                            {
                                m_pPurchasedProductGroup.Add(pGroup);
                            }
                        }
                    }
                }

                // Same single-subscription pattern as GetPlayerSpentValue, sharing one handler
                // that clears both caches.
                ApplicationContextProxy.UserProfile.OnInfoUpdated -= OnUserProfileInfoUpdated;
                ApplicationContextProxy.UserProfile.OnInfoUpdated += OnUserProfileInfoUpdated;
            }
            
            if (String.IsNullOrEmpty(sGroupName))
            {
                return false;
            }
            
            return m_pPurchasedProductGroup.Contains(sGroupName);
        }

        /// <summary>
        /// True as soon as any name in the list has been purchased; a null or empty list gives
        /// false.
        /// </summary>
        public static bool HasPlayerPurchasedGroup(List<string> lGroupName)
        {
            bool hasPurchasedOne = false;
            if (lGroupName != null)
            {
                foreach (string groupName in lGroupName)
                {
                    if (HasPlayerPurchasedGroup(groupName))
                    {
                        hasPurchasedOne = true;
                        break;
                    }
                }
            }
            return hasPurchasedOne;
        }

        /// <summary>
        /// Delegates to the ProductStoreData overload.
        /// </summary>
        public static bool IsProductSegmentVisible(Product pProduct)
        {
            return IsProductSegmentVisible(pProduct.ProductStoreData);
        }

        /// <summary>
        /// False whenever the application context is missing or has no profile. When
        /// ApplicationContextProxy.Nicol.Bolas is true every product counts as visible; otherwise
        /// the profile must hold one of the product's VisibleSegments tags.
        /// </summary>
        public static bool IsProductSegmentVisible(ProductStoreData pProductStoreData)
        {
            bool isSegmentVisible = false;

            if (ApplicationContextProxy.Exists && ApplicationContextProxy.UserProfile != null)
            {
                if (ApplicationContextProxy.Nicol.Bolas)
                {
                    isSegmentVisible = true;
                }
                else
                {
                    isSegmentVisible = ApplicationContextProxy.UserProfile.HasTag(pProductStoreData.VisibleSegments);
                }
            }

            return isSegmentVisible;
        }

        public static bool IsProductSegmentPurchasable(Product pProduct)
        {
            return IsProductSegmentPurchasable(pProduct.ProductStoreData);
        }

        /// <summary>
        /// Same shape as IsProductSegmentVisible, but tested against PurchasableSegments, so a
        /// product can be visible yet not purchasable.
        /// </summary>
        public static bool IsProductSegmentPurchasable(ProductStoreData pProductStoreData)
        {
            bool isSegmentPurchasable = false;

            if (ApplicationContextProxy.Exists && ApplicationContextProxy.UserProfile != null)
            {
                if (ApplicationContextProxy.Nicol.Bolas)
                {
                    isSegmentPurchasable = true;
                }
                else
                {
                    isSegmentPurchasable = ApplicationContextProxy.UserProfile.HasTag(pProductStoreData.PurchasableSegments);
                }
            }

            return isSegmentPurchasable;
        }

        /// <summary>
        /// Coroutine that claims favorite-deck products one at a time. Each pass scans the
        /// claimable rewards, keeps the last one whose product name contains "Favorite_Deck",
        /// queues a claim request and waits for it to finish, then scans again. It stops only when
        /// a scan finds no such reward, so it relies on a completed claim removing that reward from
        /// the list.
        /// </summary>
        public static IEnumerator ClaimAllFavoriteDecks()
        {
            IProductDatabase pProductDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>();

            while (true)
            {
                // Declared inside the loop so the lambda below captures a fresh variable for each
                // claim.
                string productId = null;

                foreach (ClaimableRewardInfo cClaimableReward in 
                    ApplicationContextProxy.UserProfile.Collection.Info.ClaimableRewards)
                {
                    string id = cClaimableReward.StaticId;
                    Entity product = pProductDatabase.GetProduct(id);
                    if (product != null && product.Name.Contains("Favorite_Deck"))
                    {
                        UnityEngine.Debug.Log("claim: " + id);
                        productId = id;
                    }
                }

                if (productId == null)
                    break; //done claiming all decks

                BackendServiceRequestRepo backendServiceRequestRepo = ApplicationContextProxy.BackendServiceRequestRepo;
                IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(() => { return NetworkPurchaseService.ClaimProduct(productId); });
                // AllowCancelOnError is false, so a failing claim cannot be cancelled out of and
                // the coroutine keeps waiting until the repository reports completion.
                int requestId = backendServiceRequestRepo.QueueBackendServiceRequest(Localization.GetString("Service_Purchase_ClaimProduct"), factory, new BackendServiceRequestSettings(true, false, -1, null, false, false)
                {
                    AllowCancelOnError = false
                });

                while (!backendServiceRequestRepo.IsBackendServiceRequestCompleted(requestId))
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Unity's overloaded null check treats a destroyed controller as null, which triggers a
        /// new scene search instead of returning a dead reference.
        /// </summary>
        private static BoosterController GetBoosterController()
        {
            if (m_pBoosterController == null)
            {
                m_pBoosterController = Object.FindObjectOfType<BoosterController>();
            }

            return m_pBoosterController;
        }

        /// <summary>
        /// Coroutine that buys one unit of pProduct and refreshes the UI afterwards. It does
        /// nothing when a purchase is already running or another product transaction is pending.
        /// Order matters: wait for the transaction, publish its rewards and fire OnClaimReward,
        /// refresh segments for plan products, then refresh the vault views once.
        /// </summary>
        public static IEnumerator RefreshAfterTransaction(Product pProduct)
        {
            if (!m_bIsPurchasing)
            {
                m_bIsPurchasing = true;

                ProductTransactionRepo productTransactionRepo = ApplicationContextProxy.ProductTransactionRepo;
                if(!ApplicationContextProxy.ProductTransactionRepo.HasPendingProductTransation())
                {
                    // Pauses every activity log carousel in the scene while the purchase runs.
                    ActivityLogWidgetMultipleViewBase[] carousels = Object.FindObjectsOfType<ActivityLogWidgetMultipleViewBase>();
                    for(var i = 0;i < carousels.Length;i++)
                        carousels[i].paused = true;

                    if (ApplicationContextProxy.UserProfile.LogDebug)
                    {
                        UnityEngine.Debug.Log("RefreshAfterTransaction start");
                    }
                    // Quantity is fixed at 1.
                    string id = ApplicationContextProxy.ProductTransactionRepo.CreateProductTransaction(pProduct, 1);
                    while (!productTransactionRepo.IsProductTransactionCompleted(id))
                    {
                        yield return null;
                    }

                    PurchaseResult purchaseResult = productTransactionRepo.GetProductTransactionPayload<PurchaseResult>(id);
                    if (purchaseResult != null)
                    {
                        RewardsData rewards = NetworkSerializationUtilities.PurchaseResultToRewardsData(purchaseResult);
                        // The shared reward list is cleared and refilled, so it holds only this
                        // transaction's rewards when OnClaimReward fires.
                        RewardController.CurrentRewards.Clear();
                        RewardController.CurrentRewards.AddRange(rewards.Rewards);
                        
                        MixpanelManager.Instance.RewardSource = "IAP";
                        ApplicationContextProxy.ApplicationContext.ApplicationDispatcher.TriggerEvent(ApplicationEvents.OnClaimReward);
                    }

                    if (pProduct.IsPlanProduct())
                    {
                        // Passes false so UpdateProfileSegments skips the vault refresh, because
                        // RefreshVaultItems runs right after this wait.
                        yield return CoroutineHelper.Instance.StartCoroutine(UpdateProfileSegments(false));
                    }

                    RefreshVaultItems();

                    if (ApplicationContextProxy.UserProfile.LogDebug)
                    {
                        UnityEngine.Debug.Log("RefreshAfterTransaction finish");
                    }
                }

                // Reset on both paths, including when a pending transaction skipped the purchase.
                m_bIsPurchasing = false;
            }
        }

        /// <summary>
        /// Does nothing unless the presentation is in "UpgradeVaultState" or "RewardState".
        /// Otherwise asks each store controller found in the scene to reload; the activity log and
        /// promotions controllers reload through coroutines on CoroutineHelper, and controllers
        /// already loading content are skipped.
        /// </summary>
        public static void RefreshVaultItems()
        {
            string currentState = ApplicationContextProxy.PresentationHostComponent.Presentation.GetCurrentStateName();
            
            if(currentState != "UpgradeVaultState" && currentState != "RewardState")
                return;

            ActivityLogController activityLogController = Object.FindObjectOfType<ActivityLogController>();
            if (activityLogController != null)
            {
                SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(activityLogController.RefreshActivityLog());
            }

            PromotionsController promotionController = Object.FindObjectOfType<PromotionsController>();
            if (promotionController != null && !promotionController.IsLoadingContent)
            {
                SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(promotionController.LoadContent());
            }

            BoosterController boosterController = GetBoosterController();
            if (boosterController != null && !boosterController.IsLoadingContent)
            {
                boosterController.OnFinishedPromotionPurchaseFlow();
            }

            PlaneswalkerVaultController planiswalkerVaultController = Object.FindObjectOfType<PlaneswalkerVaultController>();
            if(planiswalkerVaultController != null)
            {
                planiswalkerVaultController.OnFinishedPromotionPurchaseFlow();
            }

            SubscriptionPlansController subPromotionController = Object.FindObjectOfType<SubscriptionPlansController>();
            if (subPromotionController != null && !subPromotionController.IsLoadingContent())
            {
                subPromotionController.OnFinishedPromotionPurchaseFlow();
            }
        }

        /// <summary>
        /// Starts a purchase restore once: while m_bIsRestoring is set, further calls return at
        /// once. On iOS and Android the loading screen is given WaitManualRestorePurchases as its
        /// parameter, and the platform callback clears the flag, which lets that coroutine proceed
        /// to the segment refresh. Other platforms clear the flag straight away.
        /// </summary>
        public static void ManualRestorePurchases()
        {
            if (m_bIsRestoring)
            {
                return;
            }
            m_bIsRestoring = true;


            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                ApplicationContextProxy.MainMenuEventDispatcher.Parameter = WaitManualRestorePurchases();
                ApplicationContextProxy.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.ShowLoading);

                //Forcing the reset of the receipt by refreshing it
                //Next time that we RestoreTrasactionsPurchases, the call to OnIOSDeferredUpdate(in MTGPQ_SKPaymentTransactionObserver.m which overrides MagicPlugin.mm) will happen
                IAPRestoreState.RefreshReceipt((bSuccess) =>
                {
                    m_bIsRestoring = false;
                    UnityEngine.Debug.Log("Finish Manual Restore, success = " + bSuccess);
                });
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                ApplicationContextProxy.MainMenuEventDispatcher.Parameter = WaitManualRestorePurchases();
                ApplicationContextProxy.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.ShowLoading);

                // Restoring on Android goes through the IAPController found in the scene, and its
                // callback ends the restore.
                IAPController iapController = Object.FindObjectOfType<IAPController>();

                if (iapController != null)
                {
                    UnityEngine.Debug.Log("Start Manual Restore");
                    iapController.ManualRestorePurchases( (bool bSuccess) => {
                            UnityEngine.Debug.Log("Finish Manual Restore, success = " + bSuccess);
                            m_bIsRestoring = false;
                            } );
                }
            }
            else 
            {
                bool bEnableConsoleRestoreMode = false;
                if (bEnableConsoleRestoreMode)
                {
                    ApplicationContextProxy.MainMenuEventDispatcher.Parameter = WaitManualRestorePurchases();
                    ApplicationContextProxy.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.ShowLoading);
                    //Simulate a verification wait on PC
                    Solmevio.Utils.Scheduler.Execute(() =>{
                            m_bIsRestoring = false;
                            }, 1.0f);
                }
                else
                {
                    m_bIsRestoring = false;
                }
            }
        }

        /// <summary>
        /// Waits until the restore flag clears, then starts the segment refresh with vault refresh
        /// as a separate coroutine on CoroutineHelper rather than yielding on it.
        /// </summary>
        private static IEnumerator WaitManualRestorePurchases()
        {
            while (m_bIsRestoring)
            {
                yield return null;
            }

            SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(UpdateProfileSegments(true));
        }

        /// <summary>
        /// Queues a profile segment update, waits for it, then resets the profile's cached segment
        /// tag string so later tag checks see the new segments. Vault views are refreshed only when
        /// bRefreshVaultItems is true.
        /// </summary>
        private static IEnumerator UpdateProfileSegments(bool bRefreshVaultItems)
        {
            UnityEngine.Debug.Log("WaitManualRestorePurchases: request segments");

            BackendServiceRequestRepo backendServiceRequestRepo = ApplicationContextProxy.BackendServiceRequestRepo;
            IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(ProfileService.UpdateProfileSegment);
            // Unlike the favorite-deck claim, this request allows cancel on error and shows a
            // waiting popup.
            int iSegmentRequestId = backendServiceRequestRepo.QueueBackendServiceRequest(Localization.GetString("Service_Profile_Retrieve"), factory, new BackendServiceRequestSettings(true, false, -1, null, false, false)
                {
                    AllowCancelOnError = true,
                    ShowWaitingPopup = true
                });

            while (!backendServiceRequestRepo.IsBackendServiceRequestCompleted(iSegmentRequestId))
            {
                yield return null;
            }
            ApplicationContextProxy.UserProfile.ResetPlayerSegmentTagsStringCached();

            if (bRefreshVaultItems)
            {
                RefreshVaultItems();
            }
        }

        /// <summary>
        /// True while the cached booster controller is opening a box or purchasing a product; false
        /// when no controller exists in the scene.
        /// </summary>
        public static bool IsBoosterOpening()
        {
            bool isOpeningBooster = false;

            BoosterController boosterController = GetBoosterController();
            if (boosterController != null)
            {
                if (boosterController.IsOpeningBox || boosterController.IsPurchasingProduct)
                {
                    isOpeningBooster = true;
                }
            }
            return isOpeningBooster;
        }

        /// <summary>
        /// Runs the duplicate conversion only when a view was given and at least one owned card has
        /// a quantity above one.
        /// </summary>
        public static void CheckDuplicates(UGUIConvertDuplicatesView pDuplicatesView)
        {
            if (pDuplicatesView != null && UserHasDuplicate())
            {
                pDuplicatesView.Setup();
                pDuplicatesView.ConvertDuplicateCards();
            }
        }

        public static bool UserHasDuplicate()
        {
            List<CollectionCard> lPlayerCards = ApplicationContextProxy.UserProfile.Collection.OwnedCards;

            for (int i = 0; i < lPlayerCards.Count; ++i)
            {
                if (lPlayerCards[i].Quantity > 1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Ids missing from the owned-cards map, or mapped to null, are skipped.
        /// </summary>
        public static void ResetPlayerCardQuanity(List<string> lCardIds)
        {
            Dictionary<string, CollectionCard> collectionMap = ApplicationContextProxy.UserProfile.Collection.OwnedCardsMap;
            foreach (string cardId in lCardIds)
            {
                CollectionCard collectionCard;
                if (collectionMap.TryGetValue(cardId, out collectionCard) && collectionCard != null)
                {
                    collectionCard.ResetQuantity();
                }
            }
        }

        /// <summary>
        /// Transform, Meld, DoubleFace and SplitCard are the evergreens that count as flipping.
        /// </summary>
        public static bool IsFlippingEvergreen(EvergreenType eEvergreenType)
        {
            return eEvergreenType == EvergreenType.Transform ||
                    eEvergreenType == EvergreenType.Meld ||
                    eEvergreenType == EvergreenType.DoubleFace ||
                    eEvergreenType == EvergreenType.SplitCard;
        }

        /// <summary>
        /// Defender, Vigilance and Reach are the evergreens that count as blockers.
        /// </summary>
        public static bool IsBlockerEvergreen(EvergreenType eEvergreenType)
        {
            return eEvergreenType == EvergreenType.Defender ||
                    eEvergreenType == EvergreenType.Vigilance ||
                    eEvergreenType == EvergreenType.Reach;
        }

        /// <summary>
        /// Only the JumpStart evergreen makes a card castable from the graveyard here.
        /// </summary>
        public static bool CanBeCastFromGraveyard(Card pCard)
        {
            bool bIsCastable = false;

            if (pCard.ContainsAnyEvergreenType(new List<EvergreenType>() { EvergreenType.JumpStart }))
            {
                return true;
            }

            return bIsCastable;
        }

        /// <summary>
        /// Transform is shown only when some ability of the entity contains a Transform action, and
        /// Legendary is hidden when the entity also has Vanguard; every other evergreen is shown.
        /// The Legendary case needs an EvergreenData component on the entity.
        /// </summary>
        public static bool MayDisplayEvergreen(Entity pEntity, EvergreenType eEvergreenType)
        {
            bool mayDisplay = false;

            switch (eEvergreenType)
            {
                case EvergreenType.Transform:
                    {
                        List<AbilityData> pAbilityList = pEntity.GetComponents<AbilityData>();
                        if (IsActionPresentInAbility(ActionType.Transform, pAbilityList))
                        {
                            mayDisplay = true;
                        }
                        break;
                    }
                case EvergreenType.Legendary:
                    {
                        EvergreenData pEvergreenList = pEntity.GetComponent<EvergreenData>();
                        mayDisplay = !pEvergreenList.Types.Contains(EvergreenType.Vanguard);
                        break;
                    }
                default:
                {
                    mayDisplay = true;
                    break;
                }
            }

            return mayDisplay;
        }

        /// <summary>
        /// this function will convert the card's abilities to a list of ability data
        /// then remove the non display evergreen from the given card
        /// </summary>
        public static void RemoveNonDisplayEvergreens(Card pCard, List<IEvergreenBase> lEvergreenBase)
        {
            bool bIsVanguardCard = false;
            IEvergreenBase iEvergreenBaseStoredForLegendary = null;

            for (int i = lEvergreenBase.Count - 1; i >= 0; i--)
            {
                System.Type evergreenType = lEvergreenBase[i].GetType();

                if (evergreenType == typeof(EvergreenTransform))
                {
                    bool bIsTransform = false;
                    Ability[] aAbilityNodes = pCard.GetComponents<Ability>();
                    List<AbilityData> lAbilityList = new List<AbilityData>();
                    foreach (Ability aAbilityNode in aAbilityNodes)
                    {
                        lAbilityList.Add(aAbilityNode.Data);
                    }

                    if (IsActionPresentInAbility(ActionType.Transform, lAbilityList))
                    {
                        bIsTransform = true;
                    }

                    if (!bIsTransform)
                    {
                        lEvergreenBase.RemoveAt(i);
                    }
                }
                else if (evergreenType == typeof(VanguardEffect))
                {
                    bIsVanguardCard = true;
                }
                else if (evergreenType == typeof(LegendaryEvergreen))
                {
                    // Walking backwards, a later assignment wins, so with several Legendary
                    // entries the one at the lowest index is kept and removed.
                    iEvergreenBaseStoredForLegendary = lEvergreenBase[i];
                }
            }

            if (bIsVanguardCard && iEvergreenBaseStoredForLegendary != null)
            {
                lEvergreenBase.Remove(iEvergreenBaseStoredForLegendary);
            }
        }

        /// <summary>
        /// True when any action of any ability has the given type; a null or empty list gives
        /// false.
        /// </summary>
        public static bool IsActionPresentInAbility(ActionType eActionType, List<AbilityData> lAbilityData)
        {
            if( lAbilityData != null && lAbilityData.Count > 0)
            {
                foreach (AbilityData pAbility in lAbilityData)
                {
                    foreach (ActionData pActionNode in pAbility.Actions)
                    {
                        if (pActionNode.ActionType == eActionType)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// Pipeline: sum card weights per rarity, scale them to shares of 1, then turn each share
        /// into the chance of seeing that rarity at least once in iAttempts draws.
        /// </summary>
        public static Dictionary<Rarity, float> CalculateDropChance(BoosterProductData pBoosterData, int iAttempts)
        {
            Dictionary<Rarity, double> cardWeight = GetWeightPerRarity(pBoosterData);
            
            NormalizeWeight(cardWeight);
            
            Dictionary<Rarity, float> lResult = CalculateDropChance(cardWeight, iAttempts);
            return lResult;
        }
        
        /// <summary>
        /// Get weight every card in BoosterProductData and Categoryze them by rarity
        /// </summary>
        public static Dictionary<Rarity, double> GetWeightPerRarity(BoosterProductData pBoosterData)
        {
            Dictionary<Rarity, double> mWeightPerRarity = new Dictionary<Rarity, double>();

            List<CardWeightData> lListWeight = pBoosterData.Weights;

            ICardDatabase cardDb = null;
            if (UnityEngine.Application.isPlaying)
            {
                cardDb = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>();
            }

            foreach (CardWeightData cardWeight in lListWeight)
            {
                Entity cardEntity = null;
                if (cardDb != null)
                {
                    cardEntity = cardDb.GetCard(cardWeight.CardId);
                }

                if (cardEntity != null)
                {
                    CardData cardData = cardEntity.GetComponent<CardData>();
                    if (cardData != null)
                    {
                        Rarity cardRarity = cardData.Rarity;
                        //zero value is anticipation safe.
                        double savedWeight;
                        // TryGetValue leaves savedWeight at 0 on a miss, so the first card of a
                        // rarity starts from zero.
                        mWeightPerRarity.TryGetValue(cardRarity, out savedWeight);
                        savedWeight += cardWeight.Weight;

                        mWeightPerRarity[cardRarity] = savedWeight;
                    }
                }
            }

            return mWeightPerRarity;
        }

        /// <summary>
        /// Divides each weight by the total in place. Keys are copied first because assigning to a
        /// dictionary while enumerating it throws. Example: Common 30 and Rare 10 become 0.75 and
        /// 0.25. If every weight is 0, each division is 0/0 and gives NaN.
        /// </summary>
        public static void NormalizeWeight(Dictionary<Rarity, double> dRariryPercentage)
        {
            double fTotalWeight = 0;
            List<Rarity> lKeys = new List<Rarity>();
            foreach (KeyValuePair<Rarity, double> weight in dRariryPercentage)
            {
                fTotalWeight += weight.Value;
                lKeys.Add(weight.Key);
            }

            foreach (Rarity key in lKeys)
            {
                if (dRariryPercentage.ContainsKey(key))
                {
                    dRariryPercentage[key] = (dRariryPercentage[key] / fTotalWeight);
                }
            }
        }

        /// <summary>
        /// Return clonned card that can be use with action execution.
        /// Return null if not found.
        /// </summary>
        public static Card CloneCard(string sCardId, PlayerController pOwner, bool bOnTop, bool bAddEvergreen = true)
        {
            // Card id cannot be empty
            if (string.IsNullOrEmpty(sCardId))
            {
                UnityEngine.Debug.LogError("Cant create empty card id");
                return null;
            }

            if (pOwner.Player.Hand.GetCards().Count >= 6)
            {
                return null;
            }

            Card pCard = CardFactory.Instance.CreateCard(sCardId);
            if (pCard != null)
            {
                PlayerController pCardOwner = pOwner;
                Library pLibrary = pCardOwner.Player.Library;

                // Owner is set before the evergreen component is added.
                pCard.Owner = pCardOwner;

                EvergreenType eCopyEvergreen = EvergreenType.Copy;

                // Add the Copy evergreen if needed
                if (!pCard.HasAnyEvergreens(eCopyEvergreen) && bAddEvergreen)
                {
                    System.Type eType = EffectUtility.GetTypeFromEvergreen(eCopyEvergreen);
                    pCard.gameObject.AddComponent(eType);
                }

                // A double-sided card gets its other side created from TransformId; each side
                // points at the other through SourceCard, and the side not returned goes to the
                // sideboard.
                DoubleSidedBase pDoubleSided = pCard.GetComponent<DoubleSidedBase>();
                if (pDoubleSided != null)
                {
                    Card pOtherSide = Lorrorio.Core.SingletonBehaviour<CardFactory>.Instance.CreateCard(pCard.Data.TransformId);
                    if (pOtherSide != null)
                    {
                        pOtherSide.Owner = pCardOwner;

                        pOtherSide.transform.localPosition = Vector3.zero;
                        pOtherSide.transform.localRotation = Quaternion.identity;
                        pDoubleSided.SourceCard = pOtherSide;
                        pOtherSide.GetComponent<DoubleSidedBase>().SourceCard = pCard;
                        // Add the Copy evergreen if needed
                        if (!pOtherSide.HasAnyEvergreens(eCopyEvergreen) && bAddEvergreen)
                        {
                            System.Type eType = EffectUtility.GetTypeFromEvergreen(eCopyEvergreen);
                            pOtherSide.gameObject.AddComponent(eType);
                        }
                    }

                    // For a split card both halves start split-card handling, the back half goes
                    // to the sideboard, and pCard is switched to the main card so the main side
                    // ends up in the library.
                    if (pCard.HasAnyEvergreens(EvergreenType.SplitCard))
                    {
                        SplitCard pSplitCard = null;
                        pOtherSide.SplitCard_Start();
                        pCard.SplitCard_Start();

                        if (pCard.Data.TransformType == CardTransformType.DoubleSidedBack)
                        {
                            pSplitCard = pOtherSide.GetSplitCard();
                            pCardOwner.Player.Sideboard.AddCard(pCard, StackPosition.Last);
                        }
                        else
                        {
                            pSplitCard = pCard.GetSplitCard();
                            pCardOwner.Player.Sideboard.AddCard(pOtherSide, StackPosition.Last);
                        }

                        pSplitCard.SetBackSide(false);
                        pCard = pCard.GetMainCard();
                    }
                    else
                    {
                        pCardOwner.Player.Sideboard.AddCard(pOtherSide, StackPosition.Last);
                    }
                }

                // Parenting to the library transform happens before ordering so the card sits
                // under the library object.
                pCard.transform.SetParent(pLibrary.transform);

                if (bOnTop)
                {
                    pLibrary.SetCardFirst(pCard);
                }
                else
                {
                    pLibrary.SetCardLast(pCard);
                }
            }
            else
            {
                UnityEngine.Debug.LogError("Card id not found! Can not clone card: " + sCardId);
            }

            return pCard;
        }
        
        /// <summary>
        /// Applies Q = 1 - (1 - P)^N to each normalized share. Example: shares Common 0.75 and Rare
        /// 0.25 with 3 attempts give Common 1 - 0.25^3 = 0.984375 and Rare 1 - 0.75^3 = 0.578125.
        /// With 0 attempts every chance is 0.
        /// </summary>
        public static Dictionary<Rarity, float> CalculateDropChance(Dictionary<Rarity, double> dRarityPercentage, int iAttempts)
        {
            // Prob dPi of drop at least one i-th card in N attempts.
            // and then
            // dQi = 1 - (1 - dPi)^(N). where P is the probability for i-th card to drop and N is the number of crafting attempts.

            Dictionary<Rarity, float> dDictionaryResult = new Dictionary<Rarity, float>();
            foreach (KeyValuePair<Rarity, double> entry in dRarityPercentage)
            {
                double Pi = (double)entry.Value;
                double N = (double)iAttempts;
                double Qi = 1 - System.Math.Pow((1 - Pi), N);
                dDictionaryResult[entry.Key] = (float)Qi;
            }

            return dDictionaryResult;
        }

        /// <summary>
        /// Sums ReinforceCount over every Reinforced component on the object, so several stacked
        /// components add together.
        /// </summary>
        public static int GetNumberOfReinforcements(Component pComponnet)
        {
            int iNumberOfReinforcements = 0;
            PRIDEREN.Effects.Reinforced[] pAllComponent = pComponnet.GetComponents<PRIDEREN.Effects.Reinforced>();
            for (int i = 0; i < pAllComponent.Length; i++)
            {
                iNumberOfReinforcements += pAllComponent[i].ReinforceCount;
            }
            return iNumberOfReinforcements;
        }

        /// <summary>
        /// Rounds the range length to whole days and reports it as hidden when that is at least
        /// "product_hidden_duration" days, or 100 when no configuration database exists. Example: a
        /// 90-day range with a setting of 30 is hidden. The two timestamps are taken as seconds.
        /// </summary>
        public static bool IsHiddenDate(DateRange date)
        {
            long lTimeDiff = date.EndDate - date.StartDate;
            int iNumDays = Mathf.RoundToInt((float)TimeSpan.FromSeconds(lTimeDiff).TotalDays);
            IGameConfigurationDatabase pGameConfigurationDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
            //ProductHiddenDuration = How long before endtime will start to display place holder
            int iProductHiddenDuration = 100;
            if (pGameConfigurationDatabase != null)
            {
                iProductHiddenDuration = pGameConfigurationDatabase.GetConfigurationValue<int>("product_hidden_duration");
            }

            bool bIsHidden = false;
            if (iNumDays >= iProductHiddenDuration)
            {
                bIsHidden = true;
            }

            return bIsHidden;
        }

        /// <summary>
        /// Finds which interval iDateNow falls in when the sorted dates are read as ends of
        /// back-to-back intervals starting at 0, and the time left to that end. Example: dates
        /// [300, 100, 200] sort to [100, 200, 300]; now 150 lies in [100, 200), giving index 1 and
        /// 50 remaining. A time at or past the last date gives -1 and 0.
        /// </summary>
        public static void CalculateDateIndex(long iDateNow, List<long> lDates, out int iIndex, out long iNextRemaining)
        {
            iIndex = -1;
            iNextRemaining = 0;

            // Sorts the caller's list in place.
            lDates.Sort();

            long lStart = (long)0;

            for (int i = 0; i < lDates.Count; i++)
            {
                long lEnd = lDates[i];

                if (iDateNow >= lStart && iDateNow < lEnd)
                {
                    iIndex = i;
                    iNextRemaining = lEnd - iDateNow;
                    break;
                }

                lStart = lEnd;
            }
        }

        /// <summary>
        /// Over a day uses the localized expiration string with days and hours. Otherwise formats
        /// mm:ss, prefixed with whole hours when at least an hour is left or bHideHours is false.
        /// Example: 1h05m09s gives "01:05:09", and 4m05s with bHideHours gives "04:05". A negative
        /// span yields zeros in the matching layout.
        /// </summary>
        public static string GetTimeLeftString(TimeSpan timeLeft, bool bHideHours = false)
        {
            if (timeLeft.Days > 0)
            {
                return string.Format(Lorrorio.Localization.Localization.GetString("ActivityLog_Packs_Expiration"), timeLeft.Days, timeLeft.Hours);
            }

            if (timeLeft.TotalSeconds >= 0)
            {
                string sResult = timeLeft.Minutes.ToString("00") + ":" + timeLeft.Seconds.ToString("00");

                bool bIncludeHours = false;
                if (timeLeft.TotalHours >= 1)
                {
                    bIncludeHours = true;
                }
                else
                {
                    bIncludeHours = !bHideHours;
                }
                
                if (bIncludeHours)
                {
                    sResult = Mathf.FloorToInt((float)timeLeft.TotalHours).ToString("00") + ":" + sResult;
                }

                return sResult;
            }
            else
            {
                if (bHideHours)
                    return "00:00";

                return "00:00:00";

            }
        }

        /// <summary>
        /// True only when every probable reward card of the product is already owned; a product
        /// with no probable cards gives true. Each lookup scans the whole owned list.
        /// </summary>
        public static bool ContainsAllCards(Product pProduct)
        {
            bool bContainsAll = true;
            List<CollectionCard> lCollection = ApplicationContextProxy.UserProfile.Collection.OwnedCards;

            foreach (string sCardId in pProduct.GetProbableCardsReward())
            {
                // Test if the card does not exist
                CollectionCard pCollectionCard = lCollection.Find((CollectionCard obj) => obj.StaticId == sCardId);
                if (pCollectionCard == null)
                {
                    bContainsAll = false;
                    break;
                }
            }

            return bContainsAll;
        }

        /// <summary>
        /// Activated and OnCastCard triggers count as main abilities; a null ability is not main.
        /// </summary>
        public static bool IsMainAbility(AbilityData pAblity)
        {
            bool bIsMain = false;
            if (pAblity != null)
            {
                switch (pAblity.TriggerType)
                {
                    case TriggerType.Activated:
                    case TriggerType.OnCastCard:
                        bIsMain = true;
                        break;
                    default:
                        bIsMain = false;
                        break;
                }
            }

            return bIsMain;
        }

        public static List<PlaneswalkerAbilityData> GetFirstRankAbilityData(Planeswalker pPlaneswalker)
        {
            // Keeps abilities of rank 1 whose data passes IsMainAbility.
            List<PlaneswalkerAbilityData> pList = pPlaneswalker.Abilities.FindAll(pw => pw.AbilityRank == 1 && IsMainAbility(pw.Data));
            return pList;
        }

        /// <summary>
        /// True when any reward in any log joins or leaves a segment. The break leaves only the
        /// inner loop, so the outer loop keeps running but the result stays true.
        /// </summary>
        public static bool IsRewardSegmentUpdateRequired(List<ObjectiveRewardLog> lLog)
        {
            bool bIsRequireUpdate = false;

            foreach (ObjectiveRewardLog pObjectiveLog in lLog)
            {
                foreach (RewardLog pLog in pObjectiveLog.RewardLogList)
                {
                    if (pLog.RewardType == RewardType.JoinSegment || pLog.RewardType == RewardType.LeaveSegment)
                    {
                        bIsRequireUpdate = true;
                        break;
                    }
                }
            }

            return bIsRequireUpdate;
        }

        /// <summary>
        /// A plain card adds mana straight to its own pool. A split card fills its main side first
        /// and passes whatever the main side did not take to the other side; the return value
        /// covers only the main side. Example: gaining 3 where the main side takes 2 sends 1 to the
        /// other side and returns 2.
        /// </summary>
        public static int AddManaToCard(Card pCard, ManaColor eManaColor, int iGain, bool bStoreSpctacle = false)
        {
            int iCanBeGained = 0;

            if (pCard.IsSplitCard())
            {
                // Split Cards have 2 different Mana, we add to the main side first-
                int iRemain = 0;
                SplitCard pSplitcard = pCard.GetSplitCard();
                Card pOtherSide = pSplitcard.SourceCard;

                Card pMainSide = pCard;
                Card pBackSide = pOtherSide;

                if (pSplitcard.IsBackSide())
                {
                    // When pCard is the back half, the roles are swapped so the main half still
                    // fills first.
                    OktGeneralUtility.Swap( ref pMainSide, ref pBackSide);
                }

                iCanBeGained = Mana.AddMana(pMainSide.Mana.Accumulated, pMainSide.Mana.Cost, eManaColor, iGain, bStoreSpctacle);
                iRemain = iGain - iCanBeGained;

                // Any remain will be added to the other side
                Mana.AddMana(pBackSide.Mana.Accumulated, pBackSide.Mana.Cost, eManaColor, iRemain, bStoreSpctacle);
            }
            else
            {
                Mana pMana = pCard.Mana;
                iCanBeGained = Mana.AddMana(pMana.Accumulated, pMana.Cost, eManaColor, iGain, bStoreSpctacle);
            }

            return iCanBeGained;
        }

        /// <summary>
        /// Starts true, so a null or empty condition list counts as unlocked. Every condition must
        /// be complete for the profile, except that a completed ProfileSegment condition whose
        /// first entity id is "VIP" unlocks at once, whatever was found before it.
        /// </summary>
        public static bool IsPlayerObjectiveUnlocked(UserProfile pUserProfile, List<ObjectiveCondition> lConditions)
        {
            bool isUnlocked = true;

            if (lConditions != null)
            {
                MissionRunner missions = ApplicationContextProxy.Missions;

                foreach (ObjectiveCondition condition in lConditions)
                {
                    if (condition.ObjectiveType == ObjectiveType.ProfileSegment && condition.EntityIds[0] == "VIP" && missions.IsCompleteByProfile(pUserProfile, condition))
                    {
                        isUnlocked = true;
                        break;
                    }
                    else
                    {
                        isUnlocked &= missions.IsCompleteByProfile(pUserProfile, condition);
                    }
                }
            }

            return isUnlocked;
        }

        /// <summary>
        /// Milliseconds count from MixpanelManager.LAUNCH_DATE, the same origin
        /// ConvertDateToMiliseconds uses.
        /// </summary>
        public static DateTime ConvertMilisecondsToDate(long pMiliseconds)
        {
            return MixpanelManager.LAUNCH_DATE.AddMilliseconds(pMiliseconds);
        }

        public static long ConvertDateToMiliseconds(DateTime pTime)
        {
            // Dates before the origin give a negative span, which is clamped to 0.
            double miliseconds = pTime.Subtract(MixpanelManager.LAUNCH_DATE).TotalMilliseconds;
            miliseconds = (miliseconds > 0) ? miliseconds : 0;
            return (long)miliseconds;
        }

        /// <summary>
        /// Tier ids 0 to 3 map to names; any other id gives "Undefined".
        /// </summary>
        public static string ConvertTierIdToString(int pTierId)
        {
            switch (pTierId)
            {
                case 0:
                    return "Bronze";

                case 1:
                    return "Silver";

                case 2:
                    return "Gold";

                case 3:
                    return "Platinum";

                default:
                    return "Undefined";
            }
        }

        /// <summary>
        /// Passes the optional id as the dispatcher parameter before triggering the popup, so the
        /// popup can read it.
        /// </summary>
        public static void DisplayPlayerProfile(String sId = null)
        {
            if (Instance.m_pMainMenuEventDispatcher != null)
            {
                MixpanelManager.Instance.TrackFavoriteDeckView();
                Instance.m_pMainMenuEventDispatcher.Parameter = sId;
                Instance.m_pMainMenuEventDispatcher.TriggerEvent(MainMenuEvents.PlayerProfilePopup);
            }
        }

        public static void DisplayUpgradeVaultVIP()
        {
            if (Instance.m_pMainMenuEventDispatcher != null)
            {
                Instance.m_pMainMenuEventDispatcher.TriggerEvent(MainMenuEvents.UpgradeVaultMember);
            }
        }

        public static void DisplaySubscriptionPlan()
        {
            if (Instance.m_pMainMenuEventDispatcher != null)
            {
                Instance.m_pMainMenuEventDispatcher.TriggerEvent(MainMenuEvents.DisplaySubscriptionPlanInfo);
            }
        }

        /// <summary>
        /// Shows pContent exactly when IsCardDisplayRaid is true; a null pContent is ignored.
        /// </summary>
        public static void UpdateCardDisplayRaid(GameObject pContent, Card pCard)
        {
            if (pContent != null)
            {
                bool bShowRaid = IsCardDisplayRaid(pCard);
                if (bShowRaid)
                {
                    pContent.SetActive(true);
                }
                else
                {
                    pContent.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Needs an owner whose battlefield is raid-ready this turn and a card that is raidable.
        /// </summary>
        public static bool IsCardDisplayRaid(Card pCard)
        {
            bool bDisplayRaid = false;
            if (pCard.Owner != null && pCard.Owner.BattlefieldController.IsRaidReadyCurrentTurn() && pCard.IsRaidable())
            {
                bDisplayRaid = true;
            }

            return bDisplayRaid;
        }

        
        /// <summary>
        /// Shows pContent exactly when the card holds spectacle mana; a null pContent is ignored.
        /// </summary>
        public static void UpdateCardDisplaySpectacle(GameObject pContent, Card pCard)
        {
            if (pContent != null)
            {
                bool bShowSpectacle = IsCardDisplaySpectacle(pCard);
                if (bShowSpectacle)
                {
                    pContent.SetActive(true);
                }
                else
                {
                    pContent.SetActive(false);
                }
            }
        }

        public static bool IsCardDisplaySpectacle(Card pCard)
        {
            bool bDisplaySpectacle = false;
            if (pCard.Mana.HasSpectacleMana)
            {
                bDisplaySpectacle = true;
            }

            return bDisplaySpectacle;
        }

        /// <summary>
        /// Shows pContent exactly when the card has the Addendum evergreen; a null pContent is
        /// ignored.
        /// </summary>
        public static void UpdateCardDisplayAddendum(GameObject pContent, Card pCard)
        {
            if (pContent != null)
            {
                bool bShowAddendum = IsCardDisplayAddendum(pCard);
                if (bShowAddendum)
                {
                    pContent.SetActive(true);
                }
                else
                {
                    pContent.SetActive(false);
                }
            }
        }

        public static bool IsCardDisplayAddendum(Card pCard)
        {
            bool bDisplayAddendum = false;
            if (pCard.HasAnyEvergreens(EvergreenType.Addendum))
            {
                bDisplayAddendum = true;
            }

            return bDisplayAddendum;
        }
        
        /// <summary>
        /// Takes the prefab from the "VFX" pool, parents it to the animation parent keeping its
        /// local values, resets its scale, and starts a coroutine that returns it to the pool once
        /// its particles finish. Returns null when the pool yields nothing.
        /// </summary>
        public static Transform SpawnVFX(string sPrefabName)
        {
            SpawnPool pOneShotParticle = PoolManager.Pools["VFX"];

            Transform tParticle = pOneShotParticle.Spawn(sPrefabName);
            if (tParticle != null)
            {
                tParticle.SetParent(GameContext.Instance.AnimationParent, false);
                tParticle.localScale = Vector3.one;

                SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(DespawnParticle(tParticle));
            }
            else
            {
                return null;
            }

            return tParticle;
        }

        private static IEnumerator DespawnParticle(Transform tParticle)
        {
            yield return new WaitForParticleDeath(tParticle);   
            PoolManager.Pools["VFX"].Despawn(tParticle);
        }

        public static string RemoveTextTags(string sText)
        {
            // The lazy pattern removes each tag separately, from a less-than sign to the next
            // greater-than sign. Example: "<b>Hi</b>" becomes "Hi".
            return System.Text.RegularExpressions.Regex.Replace(sText, @"(\<.*?\>)", string.Empty);
        }

        /// <summary>
        /// The default is used only when no configuration database exists; otherwise the stored
        /// value for sKey is returned as the database converts it.
        /// </summary>
        public static int GetConfigurationValueInt(string sKey, int iDefault = 0)
        {
            IGameConfigurationDatabase pGameConfigurationDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
            int returnValue = iDefault;
            if (pGameConfigurationDatabase != null)
            {
                returnValue = pGameConfigurationDatabase.GetConfigurationValue<int>(sKey);
            }

            return returnValue;
        }

        public static float GetConfigurationValueFloat(string sKey, float fDefault = 0)
        {
            IGameConfigurationDatabase pGameConfigurationDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
            float returnValue = fDefault;
            if (pGameConfigurationDatabase != null)
            {
                returnValue = pGameConfigurationDatabase.GetConfigurationValue<float>(sKey);
            }

            return returnValue;
        }

        /// <summary>
        /// TryParse sets returnValue to false when parsing fails, so bDefault survives only when
        /// the database is missing. "true" or "false" parse directly, "1" becomes true, and any
        /// other text gives false.
        /// </summary>
        public static bool GetConfigurationValueBool(string sKey, bool bDefault = false)
        {
            IGameConfigurationDatabase pGameConfigurationDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
            bool returnValue = bDefault;
            if (pGameConfigurationDatabase != null)
            {
                string sValue = pGameConfigurationDatabase.GetConfigurationValue(sKey);
                if (!bool.TryParse(sValue, out returnValue))
                {
                    // If fails, may be a integer represented as a Boolean.
                    if (sValue == "1")
                        returnValue = true;
                }
            }

            return returnValue;
        }

        public static string GetConfigurationValueString(string sKey, string sDefault = null)
        {
            IGameConfigurationDatabase pGameConfigurationDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
            string returnValue = sDefault;
            if (pGameConfigurationDatabase != null)
            {
                returnValue = pGameConfigurationDatabase.GetConfigurationValue(sKey);
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the Values list of a StringListData component; the default is kept when the
        /// database, the entry or the component is missing.
        /// </summary>
        public static List<string> GetConfigurationValueStringList(string sKey, List<string> lDefault = null)
        {
            IGameConfigurationDatabase pGameConfigurationDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
            List<string> returnValue = lDefault;
            if (pGameConfigurationDatabase != null)
            {
                Entity config = pGameConfigurationDatabase.GetConfiguration(sKey);
                if (config != null)
                {
                    StringListData list = config.GetComponent<StringListData>();
                    if (list != null)
                        returnValue = list.Values;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the expected exp requirement for the player at a certain level.
        /// This is requested when leveling up, and requirement will then be the
        /// requirement to move from player level n to n+1.
        /// </summary>
        public static int GetPlayerRequiredExp(int iLevel)
        {
            if (m_pExpData == null)
            {
                string sData = GetConfigurationValueString("player_exp_requirement");
                m_pExpData = JsonUtility.FromJson<ExpData>(sData);
            }

            int exp = 1000;

            foreach (ExpDataProgression progression in m_pExpData.progression)
            {
                if (OktGeneralUtility.IsValueInValidation(iLevel, progression.level))
                {
                    exp = progression.xp;
                    break;
                }
            }

            return exp;
        }

        /// <summary>
        /// Common, and any rarity without its own case, uses the common key; the other four
        /// rarities each read their own key.
        /// </summary>
        public static int GetCardRequiredExp(Rarity eRarity)
        {
            IGameConfigurationDatabase configurationDb = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();

            switch (eRarity)
            {
                default: return configurationDb.GetConfigurationValue<int>("xp_to_mastery_common");
                case Rarity.Uncommon: return configurationDb.GetConfigurationValue<int>("xp_to_mastery_uncommon");
                case Rarity.Rare: return configurationDb.GetConfigurationValue<int>("xp_to_mastery_rare");
                case Rarity.Mythic: return configurationDb.GetConfigurationValue<int>("xp_to_mastery_mythic");
                case Rarity.Masterpiece: return configurationDb.GetConfigurationValue<int>("xp_to_mastery_masterpiece");
            }
        }
        #endregion Public Interface

        #region Discount and Bonus
        
        /// <summary>
        /// Builds the discount and bonus maps from the game configuration.
        /// </summary>
        /// <param name="bForce"> This will cause the map to be re-cached next time you call this method,
        /// scenario being the player has just purchased something and we want to take it into account. </param>
        private static void InitEntityDiscount(bool bForce = false)
        {
            if (bForce)
            {
                m_dEntityDiscount = null;
                m_dEntityBonus = null;
            }
            
            if (m_dEntityDiscount == null || m_dEntityBonus == null)
            {
                //new one
                m_dEntityDiscount = new EntityDiscountMap();
                m_dEntityBonus = new EntityDiscountMap();

                IGameConfigurationDatabase gameConfig = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
                string[] lKey = gameConfig.GetConfigurationKeys();
                foreach (string key in lKey)
                {
                    Entity gameConfigurationEntity = gameConfig.GetConfiguration(key);
                    DiscountPromotionData discountPromotionData = gameConfigurationEntity.GetComponent<DiscountPromotionData>();
                    if (discountPromotionData != null)
                    {
                        DiscountItem pDiscountItem = new DiscountItem(discountPromotionData);

                        foreach (string sProductId in discountPromotionData.Products)
                        {
                            pDiscountItem.AddEntity(sProductId);
                        }

                        // Indexer assignment means a later promotion whose segment key compares
                        // equal replaces an earlier one in the same map.
                        SegmentData pSegmentKey = new SegmentData() { Name = discountPromotionData.Segment };
                        if (discountPromotionData.Type == DiscountType.Discount)
                        {
                            m_dEntityDiscount[pSegmentKey] = pDiscountItem;
                        }
                        else if (discountPromotionData.Type == DiscountType.BonusReward)
                        {
                            m_dEntityBonus[pSegmentKey] = pDiscountItem;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the lowest price available for a product's hard currency,
        /// based on what the player is eligible to see.
        /// </summary>
        public static int GetProductFinalPrice(Product pProduct, List<DiscountItem> lDiscountSourcesResult)
        {
            int iFinalPrice = pProduct.HardCurrencyPriceRaw;

            // get max possibility of discount
            float fDiscount = 0f;
            int iDiscountAbsolute = 0;
            if (iFinalPrice > 0)
            {
                InitEntityDiscount(false);
                UserProfile pPlayerProfile = ApplicationContextProxy.UserProfile;
                foreach (KeyValuePair<SegmentData, DiscountItem> pair in m_dEntityDiscount)
                {
                    if (pPlayerProfile.HasTag(pair.Key))
                    {
                        DiscountItem pDiscountItem = pair.Value;
                        if (pDiscountItem.HasEntity(pProduct.Id))
                        {
                            fDiscount += pDiscountItem.GetDiscount();
                            iDiscountAbsolute += pDiscountItem.GetDiscountAbsolute();
                            if (lDiscountSourcesResult != null)
                            {
                                lDiscountSourcesResult.Add(pDiscountItem);
                            }
                        }
                    }
                }
            }

            // Skipping the call when nothing applies returns the raw price exactly.
            if(fDiscount > 0 || iDiscountAbsolute > 0)
            {
                iFinalPrice = CalculateDiscount(iFinalPrice, fDiscount, iDiscountAbsolute);
            }

            return iFinalPrice;
        }

        public static int GetProductFinalPrice(Product pProduct)
        {
            return GetProductFinalPrice(pProduct, null);
        }

        /// <summary>
        /// Chooses one of four price displays: a pending claimable reward shows no old price; an
        /// original price above zero shows that price with the fraction from CalculateDiscount; a
        /// hard-currency discount shows the raw price and the list of applied discount sources;
        /// anything else shows no old price. The discount source is reset first so an earlier
        /// product's sources are not left on the view.
        /// </summary>
        public static void SetupProductPrice(IDiscountView view, Product product)
        {
            List<ClaimableRewardInfo> claimableRewards = ApplicationContextProxy.UserProfile.Collection.GetClaimableRewards();
            ClaimableRewardInfo info = claimableRewards.Find((ClaimableRewardInfo obj) => obj.StaticId == product.Id);
            
            view.SetDiscountSource(null);
            
            if (info != null)
            {
                //Cant buy because you have claimble items
                view.SetOldPrice(0, 0);
            }
            else if (product.OriginalPrice > 0)
            {
                //SKU promotions
                float discount = GameUtility.CalculateDiscount(product.OriginalPrice, product.SoftCurrencyPrice, product.HardCurrencyPrice, product.EliteCurrencyPrice);
                view.SetOldPrice(product.OriginalPrice, discount);
            }
            else if(product.HasHardCurrencyDiscount())
            {
                // Custom Discount only deal with Hard Currency at this time.
                List<DiscountItem> listAppliedDiscount = new List<DiscountItem>();
                GameUtility.GetProductFinalPrice(product, listAppliedDiscount);
                view.SetOldPrice(product.HardCurrencyPriceRaw, null);
                view.SetDiscountSource(listAppliedDiscount);
            }
            else
            {
                //Regular product
                view.SetOldPrice(0, 0);
            }
        }

        /// <summary>
        /// Returns the number of bonus rewards from a purchase based on a certain revenue.
        /// </summary>
        public static List<int> GetBonusRewardCount(Product pProduct, List<DiscountItem> lBonusSourcesResult)
        {
            List<int> bonusList = new List<int>();
            // Use the already billed RevenuePrice
            if (pProduct.RevenuePrice > 0)
            {
                InitEntityDiscount(false);
                UserProfile pPlayerProfile = ApplicationContextProxy.UserProfile;
                foreach (KeyValuePair<SegmentData, DiscountItem> pair in m_dEntityBonus)
                {
                    if (pPlayerProfile.HasTag(pair.Key))
                    {
                        DiscountItem pBonus = pair.Value;
                        if (pBonus.HasEntity(pProduct.Id))
                        {
                            int bonusCount = GetBonusRewardCount(pProduct.RevenuePrice, pBonus.GetBaseCost(), pBonus.GetBonusCost());
                            if(bonusCount > 0)
                            {
                                bonusList.Add(bonusCount);
                                lBonusSourcesResult.Add(pBonus);
                            }
                        }
                    }
                }
            }
            return bonusList;
        }

        /// <summary>
        /// Rounds up the revenue beyond the base cost divided by the bonus cost. Example: revenue
        /// 20, base 5, bonus cost 4 gives 15 / 4 = 3.75, rounded up to 4. Revenue at or below the
        /// base gives 0.
        /// </summary>
        public static int GetBonusRewardCount(double fRevenue, double fBaseCost, double fBonusCost)
        {
            int bonusCount = 0;
            float revAfterBase = (float)(fRevenue - fBaseCost);
            if (revAfterBase > 0)
            {
                bonusCount = Mathf.CeilToInt(revAfterBase / (float)fBonusCost);
            }
            return bonusCount;
        }


        #region Promotions
        /// <summary>
        /// Wraps one promotion definition together with the set of product ids it covers; the
        /// getters read straight from the wrapped data.
        /// </summary>
        public class DiscountItem
        {
            protected DiscountPromotionData m_pDiscountSource;
            /// <summary>
            /// A set, so adding the same product id twice keeps one entry.
            /// </summary>
            protected HashSet<string> m_pEntityId = new HashSet<string>();

            public DiscountItem(DiscountPromotionData pDiscountSource)
            {
                m_pDiscountSource = pDiscountSource;
            }

            public void AddEntity(string sEntity)
            {
                m_pEntityId.Add(sEntity);
            }

            public bool HasEntity(string sEntity)
            {
                return m_pEntityId.Contains(sEntity);
            }

            public float GetDiscount()
            {
                return (float)m_pDiscountSource.Discount;
            }

            public int GetDiscountAbsolute()
            {
                return m_pDiscountSource.DiscountAbsolute;
            }

            public float GetBaseCost()
            {
                return (float)m_pDiscountSource.Discount;
            }

            public float GetBonusCost()
            {
                return (float)m_pDiscountSource.BonusCost;
            }

            public string GetIconPath()
            {
                return m_pDiscountSource.IconPath;
            }

            public string GetIconName()
            {
                return m_pDiscountSource.IconName;
            }

            public List<RewardData> GetRewards()
            {
                return m_pDiscountSource.RewardsData.Rewards;
            }
        }
        #endregion Promotions
        #endregion Discount and Bonus
        

        #region encounter type
        /// <summary>
        /// Each configured string is split on ';', and every part except the last maps to the
        /// trimmed last part. Example: "x; y ;z" maps x and y to z. Later strings overwrite earlier
        /// keys, and the map is created even when the list is empty, so lookups never rebuild it
        /// again.
        /// </summary>
        public static void InitEncounterShortcut()
        {
            m_dEncounterShortcutValues = new Dictionary<string, string>();
            List<string> sShortList = GetConfigurationValueStringList("story_mode_encounter_shortcuts");
            if (sShortList != null && sShortList.Count > 0)
            {
                foreach (string sData in sShortList)
                {
                    string[] sValues = sData.Split(';');
                    if (sValues.Length >= 2)
                    {
                        int iLen = sValues.Length - 1;
                        string sStatic = sValues[iLen].Trim();
                        for (int i = 0; i < iLen; i++)
                        {
                            string sEntity = sValues[i].Trim();
                            m_dEncounterShortcutValues[sEntity] = sStatic;
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.LogWarning("Unexpected shortcut: requires at least 1 ';' !");
                    }
                }
            }
        }

        /// <summary>
        /// Returns sKey unchanged when it is null, empty or has no shortcut. The map is built on
        /// first lookup.
        /// </summary>
        public static string GetEncounterShortcut(string sKey)
        {
            string sReturn;
            if (string.IsNullOrEmpty(sKey))
            {
                sReturn = sKey;
            }
            else
            {
                if (m_dEncounterShortcutValues == null)
                {
                    InitEncounterShortcut();
                }
                if (!m_dEncounterShortcutValues.TryGetValue(sKey, out sReturn))
                {
                    sReturn = sKey;
                }
            }
            return sReturn;
        }
        #endregion encounter type
    }
}
