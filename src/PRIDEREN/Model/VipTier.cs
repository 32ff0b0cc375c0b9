/*
 * Wraps the VipTierData component of an entity and reads tier values from it; the component is
 * fetched once in the constructor, so a component added or replaced afterwards is not seen.
 */
using System.Collections.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    /// <summary>
    /// One tier of a subscription type (VipTierData) and the permissions it grants.
    /// </summary>
    public class VipTier
    {
        private readonly VipTierData _data;

        public VipTier(Entity entity)
        {
            _data = entity.GetComponent<VipTierData>();
        }

        public VIPType GetVipType()
        {
            return _data.VipType;
        }

        public int GetTier()
        {
            return _data.Tier;
        }

        public List<VipPermissionData> GetPermissions()
        {
            // A missing permission list gives a new empty list on each call, so adding to that
            // result does not change the tier.
            return _data.Permissions ?? new List<VipPermissionData>();
        }

        public bool HasNextTier(VIPType vipType)
        {
            // Looks up the tier one above this one under the given type; for example, tier 2
            // checks for tier 3.
            return Vip.GetVipTier(vipType, GetTier() + 1) != null;
        }
    }
}
