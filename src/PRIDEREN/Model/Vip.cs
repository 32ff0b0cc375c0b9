/*
 * Answers questions about the player's subscription from the PlayerVipInfo the server sent,
 * measuring time with NetworkTime so that expiry follows the server's clock. SetInfo swaps the
 * info in place, and every instance query reads the current info anew. The tier definitions are
 * static: GetTiers loads them from the VIP database on first use into one shared list that all
 * instances and static helpers read. Clear drops that list so the next call reloads it.
 */
using System;
using System.Collections.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    /// <summary>
    /// The player's subscription as the server reports it (PlayerVipInfo): active only until its
    /// expiry, on the server's clock. The tiers of the static data are read once and kept until
    /// Clear.
    /// </summary>
    public class Vip
    {
        private static List<VipTier> s_lTiers;

        private PlayerVipInfo _info;

        public Vip(PlayerVipInfo info)
        {
            SetInfo(info);
        }

        public void SetInfo(PlayerVipInfo info)
        {
            _info = info;
        }

        public bool IsActive()
        {
            // Being active needs a plan id and time left, so null info or an empty plan id is
            // never active.
            return _info != null && !string.IsNullOrEmpty(_info.PlanId) && GetRemainingTime() > 0;
        }

        public bool IsAutoRenew()
        {
            return _info != null && _info.AutoRenew;
        }

        /// <summary>
        /// An auto-renewing subscription in its last day, when the store confirms the renewal.
        /// </summary>
        public bool IsInRenewWaitPeriod()
        {
            // TimeSpan.FromDays(1).TotalSeconds is 86400, so an auto-renewing plan with 3600
            // seconds left returns true here.
            return IsActive() && IsAutoRenew() && GetRemainingTime() <= TimeSpan.FromDays(1).TotalSeconds;
        }

        /// <summary>
        /// Seconds until expiry, 0 once expired.
        /// </summary>
        public float GetRemainingTime()
        {
            if (_info == null)
            {
                return 0;
            }
            // ExpireAt is compared with the current server timestamp, and a time already past
            // clamps to 0 rather than going negative.
            long now = NetworkTime.DateTimeToTimeStamp(NetworkTime.UtcTime());
            return Math.Max(0, _info.ExpireAt - now);
        }

        public DateTime GetStartAt()
        {
            // Without info, the start is timestamp 0 as NetworkTime converts it.
            return NetworkTime.UnixTimeStampToDateTime(_info != null ? _info.StartAt : 0);
        }

        public int GetTier()
        {
            return _info != null ? _info.Tier : 0;
        }

        public VipPlan GetVipPlan()
        {
            if (_info == null || string.IsNullOrEmpty(_info.PlanId))
            {
                return null;
            }
            Entity entity = ApplicationContextProxy.StaticDatabaseLocator.Get<IVipDatabase>().GetVipPlans().Find(e => e.Id == _info.PlanId);
            return entity != null ? new VipPlan(entity) : null;
        }

        public VIPType GetVipType()
        {
            VipPlan plan = GetVipPlan();
            // A missing plan id, or one not found among the plans, reads as VIPType.Pro.
            return plan != null ? plan.GetVipType() : VIPType.Pro;
        }

        private static List<VipTier> GetTiers()
        {
            if (s_lTiers == null)
            {
                s_lTiers = new List<VipTier>();
                foreach (Entity entity in ApplicationContextProxy.StaticDatabaseLocator.Get<IVipDatabase>().GetVipTiers())
                {
                    s_lTiers.Add(new VipTier(entity));
                }
            }
            return s_lTiers;
        }

        public static void Clear()
        {
            s_lTiers = null;
        }

        public static int GetVipTierCount()
        {
            int count = 0;
            foreach (VipTier tier in GetTiers())
            {
                // The count is the highest tier number, not the number of entries: tiers 1, 2 and
                // 3 for each of two types give 3.
                count = Math.Max(count, tier.GetTier());
            }
            return count;
        }

        public static VipTier GetVipTier(int tier)
        {
            return GetTiers().Find(t => t.GetTier() == tier);
        }

        public static VipTier GetVipTier(VIPType vipType, int tier)
        {
            // Find returns the first tier with this type and number, or null when there is none.
            return GetTiers().Find(t => t.GetVipType() == vipType && t.GetTier() == tier);
        }

        /// <summary>
        /// The permissions the tier grants for the subscription type that the previous tier does
        /// not.
        /// </summary>
        public static List<VipPermissionData> GetPermissionDiff(VIPType vipType, int previousTier, int tier)
        {
            List<VipPermissionData> diff = new List<VipPermissionData>();
            VipTier current = GetVipTier(vipType, tier);
            if (current == null)
            {
                return diff;
            }
            VipTier previous = GetVipTier(vipType, previousTier);
            List<VipPermissionData> before = previous != null ? previous.GetPermissions() : new List<VipPermissionData>();
            foreach (VipPermissionData permission in current.GetPermissions())
            {
                // A permission counts as already held when the previous tier has one with the same
                // Type and LocalizedName; when there is no previous tier, every permission of the
                // current one is new.
                if (!before.Exists(p => p.Type == permission.Type && p.LocalizedName == permission.LocalizedName))
                {
                    diff.Add(permission);
                }
            }
            return diff;
        }
    }
}
