/*
 * Loads guild icon entities from a JSON file through ThriftHelper and offers a full listing and
 * lookup by Id; both getters see nothing until Initialize has run.
 */
using System.Collections.Generic;
using UnityEngine;
using Export;
using Lorrorio.Unity.Serialization;
using System.Linq;
using PRIDEREN.Service;

namespace PRIDEREN.Data
{
    public class GuildIconDatabase : MonoBehaviour, IGuildIconDatabase 
    {
        private readonly Dictionary<string, Entity> _entity = new Dictionary<string, Entity>();

        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            // This file is read as JSON rather than through SerializationFrontEnd; a duplicate Id
            // makes Add throw.
            DB db = ThriftHelper.DeserializeFromJSONFile<DB>(ResourcePaths.GuildIcons);
            db.Init();

            for (int i = 0; i < db.Entities.Count; ++i)
            {
                _entity.Add(db.Entities[i].Id, db.Entities[i]);
            }

            Initialized = true;

            yield return ServiceRequestStatus.Success;
        }

        public bool Initialized { get; private set; }

        public List<Entity> GetIcons()
        {
            // Returns a fresh list, so callers can change it without touching the dictionary.
            return _entity.Values.ToList();
        }

        public Entity GetIcon(string id)
        {
            Entity entity = null;
            if (!_entity.TryGetValue(id, out entity))
            {
                return null;
            }

            return entity;
        }

        public void Reset() {}
    }
}
