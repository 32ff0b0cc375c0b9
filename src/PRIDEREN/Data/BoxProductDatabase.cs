/*
 * Loads box product entities from a serialized DB and indexes them by Id so GetBox can look them
 * up. Initialized reports whether the DB was assigned.
 */
using Lorrorio.Unity.Serialization;
using UnityEngine;
using System.Collections.Generic;
using PRIDEREN.Service;
using PRIDEREN.Data;

namespace PRIDEREN.Data
{
    public class BoxProductDatabase : MonoBehaviour, IBoxDatabase
    {
        DB _db;

        readonly Dictionary<string, Entity> _entities = new Dictionary<string, Entity>();

        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            // The DB is assigned before indexing, so Initialized is true from this step on.
            _db = Export.SerializationFrontEnd.Accept<DB>(ResourcePaths.BoxProducts);
            _db.Init();
            for (int i = 0; i < _db.Entities.Count; i++)
            {
                // Add throws if two entities share an Id.
                _entities.Add(_db.Entities[i].Id, _db.Entities[i]);
            }
            yield return ServiceRequestStatus.Success;
        }

        public bool Initialized { get { return _db != null; } }

        Entity GetEntity(string id)
        {
            Entity entity = null;
            if (!_entities.TryGetValue(id, out entity))
            {
                // An unknown id gives null.
                return null;
            }
            return entity;
        }

        public Entity GetBox(string id)
        {
            return GetEntity(id);
        }

        public void Reset()
        {
        }
    }
}
