/*
 * Builds a scrollable list of subscription plan rows by instantiating copies of a sample item
 * under its own transform. CreateItem records every row it makes in m_lItems, and Clean destroys
 * exactly those rows. SetVipPlan clears the list and then adds sections in a fixed order: instant
 * rewards, rewards repeated every N days, exclusive permissions, permissions unlocked per tier,
 * and total rewards for the plan's duration. Instant rewards and per-tier permissions are added
 * only when no tier display is given.
 */
using Lorrorio.Localization;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using Solmevio.Utils;
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Data;
using Lorrorio.Core.Extensions;

namespace PRIDEREN.View
{
	public class UGUISubscriptionPlanRewardListView : AutoReferenceMonoBehaviour
	{
		[SerializeField]
		private UGUISubscriptionPlanRewardItemView m_pSampleItem;

		private readonly List<GameObject> m_lItems = new List<GameObject>();

		private Transform m_tTransform;

		#region Public
		/// <summary>
		/// Caches the transform on first use and reuses it for every created row.
		/// </summary>
		public Transform GetTransform()
		{
			if (m_tTransform == null)
			{
				m_tTransform = transform;
			}
			return m_tTransform;
		}

		public void Clean()
		{
			foreach (GameObject item in m_lItems)
			{
				// Unity destroys these objects at the end of the frame, but the list is cleared
				// immediately, so the same objects are never destroyed twice.
				Object.Destroy(item);
			}
			m_lItems.Clear();
		}

		#endregion
		#region Private
		private UGUISubscriptionPlanRewardItemView CreateItem()
		{
			UGUISubscriptionPlanRewardItemView result = Object.Instantiate(m_pSampleItem);
			Transform transform = result.transform;
			// Passing false keeps the prefab's local layout values instead of preserving its world
			// position. The scale is then forced to one.
			transform.SetParent(GetTransform(), false);
			transform.localScale = Vector3.one;
			m_lItems.Add(result.gameObject);
			return result;
		}

		#endregion

		public void SetVipPlan(VipPlan pVipPlan, int? iTierDisplay = null)
		{
			// this != null uses Unity's destroyed-object check, so a call on a destroyed view does
			// nothing.
			if (pVipPlan != null && this != null)
			{
				Clean();
				if (iTierDisplay == null)
				{
					AddTitle(Localization.GetString("Subscription_InstantRewards"));
					foreach (RewardData item in pVipPlan.GetInstantRewardsData())
					{
						AddReward(item);
					}
				}
				int repeatedRewardInterval = pVipPlan.GetRepeatedRewardInterval();
				string sFormat = string.Format(Localization.GetString("Subscription_ClaimDays"), repeatedRewardInterval);
				AddTitle(string.Format(Localization.GetString("Subscription_DaysRewards"), repeatedRewardInterval));
				pVipPlan.GetRepeatedRewardsData(out var rGuaranteedRewards, out var lRandomRewardsBreakdown);
				foreach (RewardData guaranteedReward in rGuaranteedRewards)
				{
					AddReward(guaranteedReward);
				}
				for (int i = 0; i < lRandomRewardsBreakdown.Count; i++)
				{
					foreach (RewardData randomReward in lRandomRewardsBreakdown[i])
					{
						// The quantity grows with the breakdown index: with a 7-day interval,
						// index 0 shows 7 and index 1 shows 14.
						int iQuantity = repeatedRewardInterval * (i + 1);
						// "{1}" is passed as a literal argument so the formatted string keeps a
						// {1} placeholder, which AddReward later fills with the reward text.
						string text = string.Format(Localization.GetString("Subscription_BoosterBreakdown"), iQuantity, "{1}");
						AddReward(randomReward, text);
					}
				}
				AddTitle(Localization.GetString("Subscription_ExclusiveContent"));
				foreach (VipPermissionData permission in pVipPlan.GetPermissions())
				{
					string permissionDisplay = GetPermissionDisplay(permission);
					AddPermission(permissionDisplay, 0);
				}
				if (iTierDisplay == null)
				{
					int iTierCount = Vip.GetVipTierCount();
					// Starts at tier 1 and, from tier 2 onward, compares each tier with the one
					// before it. Every added permission is tagged with the tier that unlocks it.
					int iPreviousTier = 1;
					VIPType eVipType = pVipPlan.GetVipType();
					for (int iTier = iPreviousTier + 1; iTier <= iTierCount; iTier++)
					{
						VipTier pVipTier = Vip.GetVipTier(iTier);
						if (pVipTier != null)
						{
							List<VipPermissionData> lPermissionDiff = Vip.GetPermissionDiff(eVipType, iPreviousTier, iTier);
							foreach (VipPermissionData tierPermission in lPermissionDiff)
							{
								// One-time offers are left out of the per-tier list.
								if (tierPermission.Type == VipPermissionType.OneTimeOffer)
								{
									continue;
								}
								string tierPermissionDisplay = GetPermissionDisplay(tierPermission);
								AddPermission(tierPermissionDisplay, iTier);
							}
						}
						// The previous tier advances even when a tier is null, so the next
						// difference is still taken against the tier just visited.
						iPreviousTier = iTier;
					}
				}
				int iDuration = pVipPlan.GetDuration();
				string sTotalTitle;
				// A 30-day plan uses the monthly title; any other length, such as 90, is formatted
				// into the days title.
				if (iDuration == 30)
				{
					sTotalTitle = Localization.GetString("Subscription_TotalMonthly");
				}
				else
				{
					sTotalTitle = string.Format(Localization.GetString("Subscription_TotalDays"), iDuration);
				}
				AddTitle(sTotalTitle);
				foreach (RewardData totalReward in pVipPlan.GetTotalRewards())
				{
					AddReward(totalReward);
				}
			}
		}

		public static string GetPermissionDisplay(VipPermissionData pPermissionData)
		{
			// Without a localized name, the key falls back to Subscription_Permission_ followed by
			// the permission type. The permission's variables then fill that string's
			// placeholders.
			string text = pPermissionData.LocalizedName;
			if (string.IsNullOrEmpty(text))
			{
				text = $"Subscription_Permission_{pPermissionData.Type}";
			}
			return string.Format(Localization.GetString(text), pPermissionData.LocalizationVariables.ToArray());
		}

		public void AddTitle(string sTitle, string sSubtitle = null)
		{
			UGUISubscriptionPlanRewardItemView itemView = CreateItem();
			// A subtitle goes on a second line at 60% size.
			string sText = string.IsNullOrEmpty(sSubtitle) ? sTitle : $"{sTitle}\n<size=60%>{sSubtitle}";
			itemView.SetAsTitle(sText);
		}

		public void AddReward(RewardData pRewardData, string sFormat = null)
		{
			UGUISubscriptionPlanRewardItemView itemView = CreateItem();
			// An amount below 1 is shown as 1, so a reward of 0 reads as 1.
			int amount = Mathf.Max(1, pRewardData.Amount);
			string rewardTypeName = GameUtility.GetRewardTypeName(pRewardData.RewardType, pRewardData.ProductId);
			string text = $"<color=#29A8CDFF>{amount}</color> {rewardTypeName}";
			if (!string.IsNullOrEmpty(sFormat))
			{
				// The colored text is supplied as both {0} and {1}, so a format can use either
				// placeholder.
				text = string.Format(sFormat, text, text);
			}
			itemView.SetAsItem(text);
		}

		public void AddPermission(string sText, int iVipRequired)
		{
			string text;
			// Tier 0 means no tier requirement; any higher tier adds a colored "(tier)" suffix.
			if (iVipRequired > 0)
			{
				string str = " (" + string.Format(Localization.GetString("Subscription_VIPTier"), iVipRequired) + ")";
				text = string.Format("<color=#29A8CDFF>{0} {1}", sText, str);
			}
			else
			{
				text = sText;
			}
			// An empty text creates no row. This can only happen with tier 0 and empty input.
			if (!string.IsNullOrEmpty(text))
			{
				UGUISubscriptionPlanRewardItemView itemView = CreateItem();
				itemView.SetAsItem(text);
			}
		}

		public void AddVipTier(VipTier pVipTier, bool? bNextIsFinal)
		{
			UGUISubscriptionPlanRewardItemView itemView = CreateItem();
			Vip vip = ApplicationContextProxy.UserProfile.Vip;
			UGUISubscriptionPlanRewardItemView.ItemType eType;
			// With the user at tier 2, tier 2 is Current and tier 3 is Next. Any other tier is
			// Last only when it has no next tier for the user's VIP type; otherwise a warning is
			// logged and Current is used.
			if (vip.GetTier() == pVipTier.GetTier())
			{
				eType = UGUISubscriptionPlanRewardItemView.ItemType.Current;
			}
			else if (pVipTier.GetTier() == vip.GetTier() + 1)
			{
				eType = UGUISubscriptionPlanRewardItemView.ItemType.Next;
			}
			else if (!pVipTier.HasNextTier(vip.GetVipType()))
			{
				eType = UGUISubscriptionPlanRewardItemView.ItemType.Last;
			}
			else
			{
				Debug.LogWarning("Not found Item type... ");
				eType = UGUISubscriptionPlanRewardItemView.ItemType.Current;
			}
			itemView.SetAsVipTier(pVipTier, eType, bNextIsFinal);
		}
	}
}
