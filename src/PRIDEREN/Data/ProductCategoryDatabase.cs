/*
 * Loads product category entities from one serialized file and returns them by Id or as a list.
 */
using System.Collections;
using System.Collections.Generic;
using Export;
using Lorrorio.Unity.Serialization;
using UnityEngine;
using PRIDEREN.Service;
using System.Linq;

namespace PRIDEREN.Data
{
	public class ProductCategoryDatabase : MonoBehaviour, ICategoryDatabase
	{
		/// <summary>
		/// Kept so that Initialized can report readiness by whether it is set.
		/// </summary>
		private DB _db = null;
		private Dictionary<string, Entity> _entities = new Dictionary<string, Entity>();


		public IEnumerator<IServiceRequestStatus> Initialize()
		{
			_db = SerializationFrontEnd.Accept<DB>(ResourcePaths.ProductCategories);
			_db.Init();

			for (int i = 0; i < _db.Entities.Count; ++i)
			{
				_entities.Add(_db.Entities[i].Id, _db.Entities[i]);
			}

			yield return ServiceRequestStatus.Success;
		}

		public bool Initialized
		{
			// Becomes true as soon as the file is deserialized, which happens before the entities
			// are indexed in the same MoveNext step.
			get { return _db != null; }
		}

		private Entity GetEntity(string id)
		{
			Entity entity = null;
			if(!_entities.TryGetValue(id, out entity))
			{
				return null;
			}

			return entity;
		}

		public Entity GetCategory(string id)
		{
			return GetEntity(id);
		}

		public List<Entity> GetCategories()
		{
			// Builds a new list on each call.
			return _entities.Values.ToList();
		}
		
		public void Reset() {}
	}
}
