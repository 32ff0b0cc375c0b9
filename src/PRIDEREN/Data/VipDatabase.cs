/*
 * Loads two serialized DB resources, VIP plans and VIP tiers, and keeps from each only the
 * entities carrying the matching data component, VipPlanData or VipTierData. The getters return
 * the stored lists themselves, so callers share them and can modify them. Before Initialize both
 * getters return null, and each Initialize call replaces both lists.
 */
using System.Collections.Generic;
using UnityEngine;
using Export;

namespace PRIDEREN.Data
{
    public interface IVipDatabase : IDatabase
    {
        /// <summary>
        /// Retruns a list of all vip plan entities that have previously been initialized.
        /// </summary>
        List<Entity> GetVipPlans();

        List<Entity> GetVipTiers();
    }

    public class VipDatabase : MonoBehaviour, IVipDatabase
    {
        private List<Entity> m_lVipPlans = null;
        private List<Entity> m_lVipTiers = null;

        public bool Initialized { get; private set; }
        
        public System.Collections.Generic.IEnumerator<PRIDEREN.Service.IServiceRequestStatus> Initialize()
        {
            DB db = SerializationFrontEnd.Accept<DB>(ResourcePaths.VipPlans);
            db.Init();

            m_lVipPlans = new List<Entity>();
            // Entities without a VipPlanData component are dropped, so the list can be shorter
            // than the resource.
            for (int i = 0; i < db.Entities.Count; ++i)
            {
                //Filter ...
                var entity = db.Entities[i];

                var viPlanData = entity.GetComponent<VipPlanData>();
                if (viPlanData != null)
                {
                    m_lVipPlans.Add(entity);
                }

            }

            // The same local is reused for the second resource, and the plan DB is no longer
            // referenced after this.
            db = SerializationFrontEnd.Accept<DB>(ResourcePaths.VipTiers);
            db.Init();

            m_lVipTiers = new List<Entity>();
            for (int i = 0; i < db.Entities.Count; i++)
            {
                var entity = db.Entities[i];

                var vipTierData = entity.GetComponent<VipTierData>();
                if (vipTierData != null)
                {
                    m_lVipTiers.Add(entity);
                }
            }
            // Initialized is set only after both resources load, so an exception while loading
            // either one leaves it false.
            Initialized = true;

            yield return PRIDEREN.Service.ServiceRequestStatus.Success;
        }

        public List<Entity> GetVipPlans()
        {
            return m_lVipPlans;
        }

        public List<Entity> GetVipTiers()
        {
            return m_lVipTiers;
        }


        public void Reset()
        {

        }
    }
}
