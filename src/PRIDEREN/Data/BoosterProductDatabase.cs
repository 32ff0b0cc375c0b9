/*
 * Loads booster product entities from a DB file under Application.dataPath and indexes them by Id.
 * Lookups by id or tag read that index, and Initialized reports whether the DB was assigned.
 */
using Lorrorio.Unity.Serialization;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using PRIDEREN.Service;
using System.Linq;

namespace PRIDEREN.Data
{
    public class BoosterProductDatabase : MonoBehaviour, IBoosterDatabase
    {
        DB _db;

        readonly Dictionary<string, Entity> _entities = new Dictionary<string, Entity>();

        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            // The resource path is joined to Application.dataPath, and Add throws if an Id
            // repeats.
            _db = Export.SerializationFrontEnd.Accept<DB>(Path.Combine(Application.dataPath, ResourcePaths.BoosterProducts));
            _db.Init();
            for (int i = 0; i < _db.Entities.Count; i++)
            {
                _entities.Add(_db.Entities[i].Id, _db.Entities[i]);
            }
            yield return ServiceRequestStatus.Success;
        }

        /// <summary>
        /// Becomes true once Initialize has assigned _db.
        /// </summary>
        public bool Initialized { get { return _db != null; } }

        Entity GetEntity(string id)
        {
            Entity entity;
            if (!_entities.TryGetValue(id, out entity))
            {
                // An unknown id gives null rather than throwing.
                return null;
            }
            return entity;
        }

        public Entity GetBooster(string id)
        {
            return GetEntity(id);
        }

        public IEnumerable<Entity> GetBoostersByTag(string tag)
        {
            // The query is lazy and is re-run on each enumeration. Entities with null Tags are
            // skipped.
            return _entities.Values.Where(x => x.Tags != null && x.Tags.Contains(tag));
        }

        public void Reset()
        {
        }
    }
}
