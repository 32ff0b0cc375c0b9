/*
 * Loads plane entities from one serialized file into an Id-keyed dictionary and returns them by Id
 * or all together.
 */
using System.Collections.Generic;
using UnityEngine;
using Export;
using Lorrorio.Unity.Serialization;
using PRIDEREN.Service;

namespace PRIDEREN.Data
{
	public class PlaneDatabase : MonoBehaviour, IPlaneDatabase
	{
		private readonly Dictionary<string, Entity> _planes = new Dictionary<string, Entity>();

		public IEnumerator<IServiceRequestStatus> Initialize()
  		{
            DB db = SerializationFrontEnd.Accept<DB>(ResourcePaths.Planes);
            db.Init();
            
			for (int i = 0; i < db.Entities.Count; ++i)
			{
				// A repeated Id makes Add throw, which stops Initialize before Initialized is set.
				_planes.Add(db.Entities[i].Id, db.Entities[i]);
			}

			Initialized = true;

			yield return ServiceRequestStatus.Success;
		}

		public bool Initialized { get; private set; }

        public IEnumerable<Entity> GetPlanes()
        {
            // Returns the dictionary's live value view rather than a copy, so it reflects later
            // changes to the dictionary.
            return _planes.Values;
        }

        public Entity GetPlane(string id)
        {
            Entity entity = null;
            if (!_planes.TryGetValue(id, out entity))
            {
                // An unknown id gives null.
                return null;
            }

            return entity;
        }

        public void Reset() { }


    }
}
