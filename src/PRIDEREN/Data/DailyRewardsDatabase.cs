/*
 * Loads daily-reward entities from one DB into a dictionary keyed by entity Id, and answers
 * lookups by id or by calendar year and month.
 */
using System.Collections.Generic;
using PRIDEREN.Service;
using UnityEngine;

namespace PRIDEREN.Data
{
    public class DailyRewardsDatabase : MonoBehaviour, IDailyRewardsDatabase
    {
        private readonly Dictionary<string, Entity> _entity = new Dictionary<string, Entity>();

        public bool Initialized { get; private set; }

        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            DB db = Export.SerializationFrontEnd.Accept<DB>(ResourcePaths.DailyRewards);

            db.Init();

            for (int i = 0; i < db.Entities.Count; i++)
            {
                // Dictionary.Add throws if two entities share an Id.
                _entity.Add(db.Entities[i].Id, db.Entities[i]);
            }

            Initialized = true;

            yield return ServiceRequestStatus.Success;
        }

        /// <summary>
        /// Scans every entity linearly and keeps the order of the dictionary's enumeration. Each
        /// entity is expected to carry DailyRewardsData.
        /// </summary>
        public List<Entity> GetDailyRewards(int year, int month)
        {
            List<Entity> result = new List<Entity>();

            foreach (KeyValuePair<string, Entity> entityPair in _entity)
            {
                DailyRewardsData dailyRewardData = entityPair.Value.GetComponent<DailyRewardsData>();
                if (dailyRewardData.Year == year && dailyRewardData.Month == month)
                {
                    result.Add(entityPair.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public Entity GetDailyRewards(string id)
        {
            Entity result = null;

            if (!_entity.TryGetValue(id, out result))
            {
                return null;
            }

            return result;
        }

        public void Reset()
        {

        }
    }
}
