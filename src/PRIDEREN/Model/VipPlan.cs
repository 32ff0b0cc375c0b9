using System.Collections.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    /// <summary>
    /// A subscription plan of the static data (VipPlanData): its type, length, the rewards given
    /// at purchase and every RepeatedRewardInterval days, and the permissions it grants.
    /// </summary>
    public class VipPlan
    {
        private readonly Entity _entity;
        private readonly VipPlanData _data;

        public VipPlan(Entity entity)
        {
            _entity = entity;
            _data = entity.GetComponent<VipPlanData>();
        }

        public string Id
        {
            get { return _entity.Id; }
        }

        public VIPType GetVipType()
        {
            return _data.VipType;
        }

        public int GetDuration()
        {
            return _data.Duration;
        }

        public int GetExpirationWarning()
        {
            return _data.ExpirationWarning;
        }

        public int GetRepeatedRewardInterval()
        {
            return _data.RepeatedRewardInterval;
        }

        public List<RewardData> GetInstantRewardsData()
        {
            return _data.InstantRewards ?? new List<RewardData>();
        }

        /// <summary>
        /// The rewards of every interval, and the random ones broken down by interval: entry i
        /// lists what the (i + 1)th interval can give.
        /// </summary>
        public void GetRepeatedRewardsData(out List<RewardData> guaranteedRewards, out List<List<RewardData>> randomRewardsBreakdown)
        {
            guaranteedRewards = _data.GuaranteedRewards ?? new List<RewardData>();
            randomRewardsBreakdown = new List<List<RewardData>>();
            if (_data.RandomRewardsBreakdown != null)
            {
                foreach (RewardsData rewards in _data.RandomRewardsBreakdown)
                {
                    randomRewardsBreakdown.Add(rewards.Rewards ?? new List<RewardData>());
                }
            }
        }

        /// <summary>
        /// What the whole plan gives: the instant rewards and the guaranteed rewards of each
        /// interval within the duration, amounts summed by reward type and product.
        /// </summary>
        public List<RewardData> GetTotalRewards()
        {
            List<RewardData> total = new List<RewardData>();
            Add(total, GetInstantRewardsData(), 1);
            int intervals = _data.RepeatedRewardInterval > 0 ? _data.Duration / _data.RepeatedRewardInterval : 0;
            Add(total, _data.GuaranteedRewards, intervals);
            return total;
        }

        private static void Add(List<RewardData> total, List<RewardData> rewards, int times)
        {
            if (rewards == null || times <= 0)
            {
                return;
            }
            foreach (RewardData reward in rewards)
            {
                RewardData sum = total.Find(r => r.RewardType == reward.RewardType && r.ProductId == reward.ProductId);
                if (sum == null)
                {
                    sum = new RewardData();
                    sum.RewardType = reward.RewardType;
                    sum.ProductId = reward.ProductId;
                    sum.Amount = 0;
                    total.Add(sum);
                }
                sum.Amount += reward.Amount * times;
            }
        }

        public List<VipPermissionData> GetPermissions()
        {
            return _data.Permissions ?? new List<VipPermissionData>();
        }

        public Entity GetProductEntity()
        {
            return ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>().GetProduct(_data.ProductId);
        }
    }
}
