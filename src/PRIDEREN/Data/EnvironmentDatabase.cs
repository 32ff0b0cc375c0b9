/*
 * Loads environment entities from one DB into a dictionary keyed by entity Id, and returns them as
 * a copied list or by id.
 */
using System.Collections.Generic;
using PRIDEREN.Service;
using UnityEngine;

namespace PRIDEREN.Data
{
    public class EnvironmentDatabase : MonoBehaviour, IEnvironmentDatabase
    {
        private readonly Dictionary<string, Entity> _entity = new Dictionary<string, Entity>();

        public bool Initialized { get; private set; }

        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            DB db = Export.SerializationFrontEnd.Accept<DB>(ResourcePaths.Environments);

            db.Init();

            for (int i = 0; i < db.Entities.Count; i++)
            {
                // Dictionary.Add throws if two entities share an Id.
                _entity.Add(db.Entities[i].Id, db.Entities[i]);
            }

            Initialized = true;

            yield return ServiceRequestStatus.Success;
        }

        public List<Entity> GetEnvironments()
        {
            // Returns a copy, so callers may change it freely.
            return new List<Entity>(_entity.Values);
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public Entity GetEnvironment(string id)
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
