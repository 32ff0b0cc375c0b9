/*
 * Loads future-release entities from one DB into a dictionary keyed by Id and returns them as a
 * copied list. Initialized is derived from _db having been assigned, not from a separate flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Service;
using System.Linq;

namespace PRIDEREN.Data
{
	public class FutureReleaseDatabase : MonoBehaviour, IFutureReleaseDatabase
	{
		private DB _db;
		Dictionary<string, Entity> _futureReleases = new Dictionary<string, Entity>();

		public IEnumerator<IServiceRequestStatus> Initialize() 
		{
			_db = Export.SerializationFrontEnd.Accept<DB> (ResourcePaths.FutureReleases);
			_db.Init ();

			for (int i = 0; i < _db.Entities.Count; i++)
			{
				// Dictionary.Add throws if two entities share an Id.
				_futureReleases.Add (_db.Entities [i].Id, _db.Entities [i]);
			}

			yield return ServiceRequestStatus.Success;
		}

		public bool Initialized { get { return _db != null; } }

		public List<Entity> GetFutureReleases ()
		{
			// ToList copies the values.
			return _futureReleases.Values.ToList ();
		}

		public void Reset ()
		{
		}
	}
}
