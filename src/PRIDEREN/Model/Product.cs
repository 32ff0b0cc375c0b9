/*
 * Wraps a product entity and reads its store presentation, costs and rewards from the components
 * attached to it, using the injected databases for prices and box contents. Store fields go
 * through the lazily fetched ProductStoreData component. Cost getters read ProductCurrencyCostData
 * or ProductIAPCostData, and reward getters scan the RewardsData list for the first entry of one
 * RewardType. Box queries follow the first box reward into the box database and build a new
 * BoxProduct on each call to ask for boosters, card odds or weights. The final hard currency price
 * is computed once and cached on the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIDEREN.Data;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using Solmevio.Utils;
using UnityEngine;

namespace PRIDEREN.Model
{
	public class Product
	{
		/// <summary>
		/// Source of the id, tags and components that the getters below read.
		/// </summary>
		private Entity _entity;

		private IIAPDatabase _iapDatabase;

		private IBoxDatabase _boxDatabase;

		private IBoosterDatabase _boosterDatabase;

		private PRIDEREN.Data.ProductStoreData _productStoreData;

		/// <summary>
		/// Starts null and is set on the first read of HardCurrencyPrice; that property reuses it
		/// only while HasCache reports a value.
		/// </summary>
		private RenrenorCacheValue<int> m_iHardCurrencyPrice;

		public PRIDEREN.Data.ProductStoreData ProductStoreData
		{
			get
			{
				// Fetched on first use and kept. If the entity has no such component, the field
				// stays null and the lookup runs again on the next access.
				if (_productStoreData == null)
				{
					_productStoreData = _entity.GetComponent<PRIDEREN.Data.ProductStoreData>();
				}
				return _productStoreData;
			}
		}

		public string Id => _entity.Id;

		public bool Enabled => this.ProductStoreData.Enabled;

		public string Name => this.ProductStoreData.NameLocKey;

		public string MixpanelTracker => _entity.MixpanelTracker;

		public string Description => this.ProductStoreData.Description;

		public List<string> LocalizedParams => this.ProductStoreData.LocalizedParams;

		public string LongDescription => this.ProductStoreData.LongDescription;

		public List<DateRange> Dates => this.ProductStoreData.Dates;

		public string Caption => this.ProductStoreData.Caption;

		public WidgetPromotionLayout PromoLayout => this.ProductStoreData.PromoLayout;

		public string ProductBanner => this.ProductStoreData.ProductBanner;

		public Color Color => this.ProductStoreData.Color.ToColor();

		public string BoosterBackground => this.ProductStoreData.BoosterBackground;

		public string IconTop => this.ProductStoreData.IconTop;

		public string IconMiddle => this.ProductStoreData.IconMiddle;

		public long Timer => this.ProductStoreData.Timer;

		public int MaxPurchase => this.ProductStoreData.MaxPurchase;

		public string PurchaseGroup => this.ProductStoreData.PurchaseGroup;

		public List<string> PurchaseGroups => this.ProductStoreData.PurchaseGroups;

		public ProductVaultType VaultType => this.ProductStoreData.VaultType;

		public bool IsDeck => _entity.Tags.Contains("deck_slots");

		public List<SegmentData> VisibleSegments => this.ProductStoreData.VisibleSegments;

		public List<SegmentData> PurchasableSegments => this.ProductStoreData.PurchasableSegments;

		public string UnlockTextKey => this.ProductStoreData.UnlockTextKey;

		public CallToActionData UnlockCallToAction => this.ProductStoreData.CallToAction;

		public bool CardTextNoAlpha => this.ProductStoreData.CardTextNoAlpha;

		/// <summary>
		/// True when the IAP cost component carries a non-empty SKU; Sku, Bonus and
		/// LastAmountReward read the same component.
		/// </summary>
		public bool IsIAP => !string.IsNullOrEmpty(_entity.GetComponent<ProductIAPCostData>().Sku);

		public bool IsSpecialPack => _entity.Tags.Contains("promotion_product") || _entity.Tags.Contains("starter_pack");

		public string Sku => _entity.GetComponent<ProductIAPCostData>().Sku;

		public int Bonus => _entity.GetComponent<ProductIAPCostData>().Bonus;

		/// <summary>
		/// Both price lookups pass this product's SKU to the IAP database, so they only give
		/// meaningful results for IAP products.
		/// </summary>
		public string FormattedPrice => _iapDatabase.GetFormattedPrice(Sku);

		public double RevenuePrice => _iapDatabase.GetRevenuePrice(Sku);

		public int LastAmountReward => _entity.GetComponent<ProductIAPCostData>().Reward;

		public bool IsPlanProduct()
		{
			return _entity.Tags.Contains("plan_product");
		}

		public int SoftCurrencyPrice
		{
			get
			{
				// The soft, raw hard, elite and original prices all read the
				// ProductCurrencyCostData component and give 0 when it or the entity is missing,
				// so a missing cost looks the same as a price of 0.
				ProductCurrencyCostData productCurrencyCostData = GetProductCurrencyCostData();
				if (productCurrencyCostData != null)
				{
					return productCurrencyCostData.SoftCurrency;
				}
				return 0;
			}
		}

		public int HardCurrencyPrice
		{
			get
			{
				int iReturn = 0;
				// The cached value is reused only when a cache object exists and reports a value.
				// Otherwise the price is recomputed by GameUtility.GetProductFinalPrice and stored
				// through the implicit conversion on the assignment below.
				if (m_iHardCurrencyPrice != null && m_iHardCurrencyPrice.HasCache())
				{
					iReturn = (int)m_iHardCurrencyPrice;
				}
				else
				{
					iReturn = GameUtility.GetProductFinalPrice(this);
					m_iHardCurrencyPrice = iReturn;
				}
				return iReturn;
			}
		}

		/// <summary>
		/// The cost as stored on the component, before whatever GameUtility.GetProductFinalPrice
		/// applies; HasHardCurrencyDiscount compares the two.
		/// </summary>
		public int HardCurrencyPriceRaw
		{
			get
			{
				ProductCurrencyCostData productCurrencyCostData = GetProductCurrencyCostData();
				if (productCurrencyCostData != null)
				{
					return productCurrencyCostData.HardCurrency;
				}
				return 0;
			}
		}

		public int EliteCurrencyPrice
		{
			get
			{
				ProductCurrencyCostData productCurrencyCostData = GetProductCurrencyCostData();
				if (productCurrencyCostData != null)
				{
					return productCurrencyCostData.EliteCurrency;
				}
				return 0;
			}
		}

		public int OriginalPrice
		{
			get
			{
				ProductCurrencyCostData productCurrencyCostData = GetProductCurrencyCostData();
				if (productCurrencyCostData != null)
				{
					return productCurrencyCostData.OriginalPrice;
				}
				return 0;
			}
		}

		public List<string> PlaneswalkerIds
		{
			get
			{
				// Collects the ProductId of each Planeswalker reward in list order. It returns
				// null rather than an empty list when there is no rewards component, and
				// ClaimableProductIDs behaves the same way.
				RewardsData component = _entity.GetComponent<RewardsData>();
				if (component != null)
				{
					IEnumerable<string> enumerable = from x in component.Rewards.FindAll((RewardData x) => x.RewardType == RewardType.Planeswalker)
						select x.ProductId;
					return enumerable.ToList();
				}
				return null;
			}
		}

		public List<string> ClaimableProductIDs
		{
			get
			{
				RewardsData component = _entity.GetComponent<RewardsData>();
				if (component != null)
				{
					IEnumerable<string> enumerable = from x in component.Rewards.FindAll((RewardData x) => x.RewardType == RewardType.ClaimableReward)
						select x.ProductId;
					return enumerable.ToList();
				}
				return null;
			}
		}

		public int SoftCurrencyReward
		{
			get
			{
				// Only the first CurrencySoft entry counts and later entries of that type are
				// ignored. The result is 0 when there is no match or no rewards component, and the
				// currency, XP, token and potion getters below follow the same pattern.
				RewardsData component = _entity.GetComponent<RewardsData>();
				if (component != null)
				{
					RewardData rewardData = component.Rewards.FirstOrDefault((RewardData x) => x.RewardType == RewardType.CurrencySoft);
					if (rewardData != null)
					{
						return rewardData.Amount;
					}
				}
				return 0;
			}
		}

		public int HardCurrencyReward
		{
			get
			{
				RewardsData component = _entity.GetComponent<RewardsData>();
				if (component != null)
				{
					RewardData rewardData = component.Rewards.FirstOrDefault((RewardData x) => x.RewardType == RewardType.CurrencyHard);
					if (rewardData != null)
					{
						return rewardData.Amount;
					}
				}
				return 0;
			}
		}

		public int EliteCurrencyReward
		{
			get
			{
				RewardsData component = _entity.GetComponent<RewardsData>();
				if (component != null)
				{
					RewardData rewardData = component.Rewards.FirstOrDefault((RewardData x) => x.RewardType == RewardType.CurrencyElite);
					if (rewardData != null)
					{
						return rewardData.Amount;
					}
				}
				return 0;
			}
		}

		public int BasicCurrencyReward
		{
			get
			{
				RewardsData component = _entity.GetComponent<RewardsData>();
				if (component != null)
				{
					RewardData rewardData = component.Rewards.FirstOrDefault((RewardData x) => x.RewardType == RewardType.CurrencyBasic);
					if (rewardData != null)
					{
						return rewardData.Amount;
					}
				}
				return 0;
			}
		}

		public int XpReward
		{
			get
			{
				RewardsData component = _entity.GetComponent<RewardsData>();
				if (component != null)
				{
					RewardData rewardData = component.Rewards.FirstOrDefault((RewardData x) => x.RewardType == RewardType.Xp);
					if (rewardData != null)
					{
						return rewardData.Amount;
					}
				}
				return 0;
			}
		}

		public int EditGuildTokenReward
		{
			get
			{
				RewardsData component = _entity.GetComponent<RewardsData>();
				if (component != null)
				{
					RewardData rewardData = component.Rewards.FirstOrDefault((RewardData x) => x.RewardType == RewardType.EditGuildToken);
					if (rewardData != null)
					{
						return rewardData.Amount;
					}
				}
				return 0;
			}
		}

		public int PotionReward
		{
			get
			{
				RewardsData component = _entity.GetComponent<RewardsData>();
				if (component != null)
				{
					RewardData rewardData = component.Rewards.FirstOrDefault((RewardData x) => x.RewardType == RewardType.Potion);
					if (rewardData != null)
					{
						return rewardData.Amount;
					}
				}
				return 0;
			}
		}

		/// <summary>
		/// Stores its dependencies without checks. The three databases are handed on to BoxProduct
		/// and to the Products that CanGrantCard builds.
		/// </summary>
		public Product(IIAPDatabase iapDatabase, IBoxDatabase boxDatabase, IBoosterDatabase boosterDatabase, Entity entity)
		{
			_iapDatabase = iapDatabase;
			_boxDatabase = boxDatabase;
			_boosterDatabase = boosterDatabase;
			_entity = entity;
		}

		/// <summary>
		/// Returns the cost component, or null also when the entity itself is null, so the price
		/// getters can fall back to 0.
		/// </summary>
		private ProductCurrencyCostData GetProductCurrencyCostData()
		{
			if (_entity != null)
			{
				ProductCurrencyCostData component = _entity.GetComponent<ProductCurrencyCostData>();
				if (component != null)
				{
					return component;
				}
			}
			return null;
		}

		/// <summary>
		/// Like the other reward getters, this gives false when the entity has no rewards
		/// component.
		/// </summary>
		public bool HasRewardType(RewardType type)
		{
			RewardsData component = _entity.GetComponent<RewardsData>();
			if (component == null)
			{
				return false;
			}
			List<RewardData> list = component.Rewards.FindAll((RewardData x) => x.RewardType == type);
			return list.Count > 0;
		}

		/// <summary>
		/// Builds a new list of the ProductIds of all UniqueCard rewards. The list is empty when
		/// there is no rewards component, so CanGrantCard can call Contains on it without a null
		/// check.
		/// </summary>
		public List<string> GetUniqueCards()
		{
			List<string> list = new List<string>();
			RewardsData component = _entity.GetComponent<RewardsData>();
			if (component != null)
			{
				List<RewardData> uniqueCardRewards = component.Rewards.FindAll((RewardData x) => x.RewardType == RewardType.UniqueCard);
				foreach (RewardData item in uniqueCardRewards)
				{
					list.Add(item.ProductId);
				}
			}
			return list;
		}

		/// <summary>
		/// Only the first BoxProduct reward is followed: its ProductId is looked up in the box
		/// database, and a new BoxProduct over the booster database answers the query. A missing
		/// rewards component, box reward or box gives an empty array rather than null.
		/// </summary>
		public IEnumerable<BoosterProduct> GetBoosterProducts()
		{
			RewardsData component = _entity.GetComponent<RewardsData>();
			if (component != null)
			{
				RewardData rewardData = component.Rewards.FirstOrDefault((RewardData x) => x.RewardType == RewardType.BoxProduct);
				if (rewardData != null)
				{
					Entity box = _boxDatabase.GetBox(rewardData.ProductId);
					if (box != null)
					{
						BoxProduct boxProduct = new BoxProduct(_boosterDatabase, box);
						return boxProduct.GetBoosterProducts();
					}
				}
			}
			return new BoosterProduct[0];
		}

		/// <summary>
		/// Uses the same box lookup as GetBoosterProducts. With ignoreFlaggedBooster the count
		/// comes from BoosterCountWithHideFlag instead of BoosterCount, and 0 is returned when no
		/// box resolves.
		/// </summary>
		public int GetBoosterQuantity(bool ignoreFlaggedBooster = false)
		{
			RewardsData component = _entity.GetComponent<RewardsData>();
			if (component != null)
			{
				RewardData rewardData = component.Rewards.FirstOrDefault((RewardData x) => x.RewardType == RewardType.BoxProduct);
				if (rewardData != null)
				{
					Entity box = _boxDatabase.GetBox(rewardData.ProductId);
					if (box != null)
					{
						BoxProduct boxProduct = new BoxProduct(_boosterDatabase, box);
						if (ignoreFlaggedBooster)
						{
							return boxProduct.BoosterCountWithHideFlag;
						}
						return boxProduct.BoosterCount;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Card ids the box may yield, or an empty array when no box resolves; CanGrantCard uses
		/// this as its second check.
		/// </summary>
		public IEnumerable<string> GetProbableCardsReward()
		{
			RewardsData component = _entity.GetComponent<RewardsData>();
			if (component != null)
			{
				RewardData rewardData = component.Rewards.FirstOrDefault((RewardData x) => x.RewardType == RewardType.BoxProduct);
				if (rewardData != null)
				{
					Entity box = _boxDatabase.GetBox(rewardData.ProductId);
					if (box != null)
					{
						BoxProduct boxProduct = new BoxProduct(_boosterDatabase, box);
						return boxProduct.GetProbableCards();
					}
				}
			}
			return new string[0];
		}

		/// <summary>
		/// Per-card weights of the same box, or an empty array when no box resolves.
		/// </summary>
		public IEnumerable<CardWeightData> GetCardWeightsReward()
		{
			RewardsData component = _entity.GetComponent<RewardsData>();
			if (component != null)
			{
				RewardData rewardData = component.Rewards.FirstOrDefault((RewardData x) => x.RewardType == RewardType.BoxProduct);
				if (rewardData != null)
				{
					Entity box = _boxDatabase.GetBox(rewardData.ProductId);
					if (box != null)
					{
						BoxProduct boxProduct = new BoxProduct(_boosterDatabase, box);
						return boxProduct.GetCardWeights();
					}
				}
			}
			return new CardWeightData[0];
		}

		/// <summary>
		/// Resolves the first VipPlan reward by matching its ProductId against the ids of the plans
		/// in the static VIP database. The result is null when there is no such reward or no plan
		/// matches.
		/// </summary>
		public VipPlan GetVipPlanReward()
		{
			VipPlan result = null;
			RewardsData component = _entity.GetComponent<RewardsData>();
			if (component != null)
			{
				RewardData rewardData = component.Rewards.FirstOrDefault((RewardData x) => x.RewardType == RewardType.VipPlan);
				if (rewardData != null)
				{
					IVipDatabase iVipDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IVipDatabase>();
					string sEntity = rewardData.ProductId;
					Entity entity = iVipDatabase.GetVipPlans().Find((Entity obj) => obj.Id == sEntity);
					if (entity != null)
					{
						result = new VipPlan(entity);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns null rather than an empty list when there is no rewards component, unlike
		/// GetUniqueCards.
		/// </summary>
		public List<RewardData> GetRewards()
		{
			RewardsData component = _entity.GetComponent<RewardsData>();
			if (component != null)
			{
				return component.Rewards;
			}
			return null;
		}

		/// <summary>
		/// Checks in order: direct UniqueCard rewards, then the probable cards of the box reward,
		/// then each claimable product. Each claimable product is loaded from the static product
		/// database and checked by this same method, with this product's databases. For example, a
		/// bundle with no cards of its own returns true for card c when one of its claimable
		/// products has c in its box.
		/// </summary>
		public bool CanGrantCard(string id)
		{
			List<string> uniqueCards = GetUniqueCards();
			if (uniqueCards.Contains(id))
			{
				return true;
			}
			IEnumerable<string> probableCardsReward = GetProbableCardsReward();
			if (probableCardsReward.Contains(id))
			{
				return true;
			}
			List<string> claimableProductIDs = ClaimableProductIDs;
			if (ClaimableProductIDs != null)
			{
				StaticDatabaseLocator staticDatabaseLocator = ApplicationContextProxy.StaticDatabaseLocator;
				for (int i = 0; i < claimableProductIDs.Count; i++)
				{
					Entity productEntity = staticDatabaseLocator.Get<IProductDatabase>().GetProduct(claimableProductIDs[i]);
					Product claimableProduct = new Product(_iapDatabase, _boxDatabase, _boosterDatabase, productEntity);
					if (claimableProduct.CanGrantCard(id))
					{
						return true;
					}
				}
			}
			return false;
		}

		public bool HasNonDupeGuaranteedBooster()
		{
			RewardsData component = _entity.GetComponent<RewardsData>();
			bool result = false;
			// GetBoosterProducts yields nothing when no box resolves, so the result is then false.
			// The loop stops at the first booster whose HasNoDuplicatedCard is true.
			foreach (BoosterProduct boosterProduct in GetBoosterProducts())
			{
				if (boosterProduct.HasNoDuplicatedCard())
				{
					result = true;
					break;
				}
			}
			return result;
		}

		public bool IsAccessible()
		{
			// The product defaults to accessible. Only when ApplicationContextProxy.Nicol.Bolas is
			// false and Dates holds at least one range does the result come from
			// NetworkTime.IsInDateRangeList, so a null or empty Dates list leaves it accessible.
			bool result = false;
			bool flag = true;
			if (!ApplicationContextProxy.Nicol.Bolas && Dates != null && Dates.Count > 0)
			{
				flag = NetworkTime.IsInDateRangeList(Dates);
			}
			result = ((!flag) ? false : true);
			return result;
		}

		public string SkuPromotionReference => ProductStoreData.SkuPromotionReference;

		public bool HasPromotionReference
		{
			get
			{
				// True only for a non-empty SkuPromotionReference; null and empty both count as no
				// reference.
				bool result = false;
				if (string.IsNullOrEmpty(SkuPromotionReference))
				{
					result = false;
				}
				else
				{
					result = true;
				}
				return result;
			}
		}

		public string OfferName => ProductStoreData.OfferLocKey;

		public bool HasHardCurrencyDiscount()
		{
			// Counts as discounted only when a raw hard price exists and the final price is below
			// it. For example, raw 100 with final 80 gives true; raw 0 gives false whatever the
			// final price; and a final price at or above raw gives false.
			int rawPrice = HardCurrencyPriceRaw;
			bool result = false;
			if (rawPrice > 0 && HardCurrencyPrice < rawPrice)
			{
				result = true;
			}
			return result;
		}
	}
}
