/*
 * Loads the gift-reward entities from a serialized DB resource into a dictionary keyed by entity
 * id, and serves them as a whole or by id. Initialize must run before the getters; until then the
 * dictionary is empty, so GetRewards returns an empty list and GetReward returns null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Export;

namespace PRIDEREN.Data
{
    public interface IRewardsDatabase : IDatabase
    {
        List<Entity> GetRewards();
        Entity GetReward(string id);
    }

    public class RewardsDatabase : MonoBehaviour, IRewardsDatabase
    {
        private readonly Dictionary<string, Entity> _entity = new Dictionary<string, Entity>();

        public bool Initialized { get; private set; }

        public System.Collections.Generic.IEnumerator<PRIDEREN.Service.IServiceRequestStatus> Initialize()
        {
            DB db = SerializationFrontEnd.Accept<DB>(ResourcePaths.GiftRewards);
            db.Init();
            
            for (int i = 0; i < db.Entities.Count; i++)
            {
                // Dictionary.Add throws on a repeated id, so ids in the resource must be unique. A
                // second Initialize also throws, because Reset leaves the dictionary filled.
                _entity.Add(db.Entities[i].Id, db.Entities[i]);
            }

            Initialized = true;

            yield return PRIDEREN.Service.ServiceRequestStatus.Success;
        }

        public List<Entity> GetRewards()
        {
            // Copies the values into a new list on every call, so callers can change it without
            // touching the store.
            return _entity.Values.ToList();
        }

        public Entity GetReward(string id)
        {
            Entity entity = null;
            if (!_entity.TryGetValue(id, out entity))
            {
                return null;
            }
            else
            {
                return entity;
            }
        }

        public void Reset()
        {

        }
    }
}
