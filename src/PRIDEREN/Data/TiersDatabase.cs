/*
 * Loads tier entities from their serialized DB resource into an id-keyed dictionary. It answers
 * lookups by an explicit id, or by the id stored under the "Current_TiersData" configuration key.
 * Both getters are explicit interface members, so callers need an ITiersDatabase reference.
 */
using System.Collections.Generic;
using UnityEngine;
using Export;
using PRIDEREN.Service;

namespace PRIDEREN.Data
{
    public interface ITiersDatabase : IDatabase
    {
        Entity GetTiers(string id);
        Entity GetCurrentTiers();
    }

    public class TiersDatabase : MonoBehaviour, ITiersDatabase
    {
        private readonly Dictionary<string, Entity> _tiers = new Dictionary<string, Entity>();

        public bool Initialized { get; private set; }

        public IEnumerator<PRIDEREN.Service.IServiceRequestStatus> Initialize()
        {
            DB db = SerializationFrontEnd.Accept<DB>(ResourcePaths.Tiers);
            db.Init();
            
            for (int i = 0; i < db.Entities.Count; i++)
            {
                _tiers.Add(db.Entities[i].Id, db.Entities[i]);
            }
            
            Initialized = true;

            yield return PRIDEREN.Service.ServiceRequestStatus.Success;
        }

        Entity ITiersDatabase.GetTiers(string id)
        {
            // An unknown id throws KeyNotFoundException instead of returning null.
            return _tiers[id];
        }

        Entity ITiersDatabase.GetCurrentTiers()
        {
            // The game configuration database must already be initialized, and the configured id
            // must match a loaded tier entity, or the indexer throws.
            var game = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
            var tiersDataId = game.GetConfigurationValue<string>("Current_TiersData");
            
            return _tiers[tiersDataId];
        }

        public void Reset()
        {

        }
    }
}
