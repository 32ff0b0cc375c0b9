/*
 * Loads product entities from one serialized file and supports lookup by Id, by SKU or by tag.
 * IAPDatabase and IAPDevDatabase wait on its Initialized flag and read their prices from
 * GetAllProductIAPCostData.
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
	public class ProductDatabase : MonoBehaviour, IProductDatabase
	{
		private DB _db = null;
		private readonly Dictionary<string, Entity> _entities = new Dictionary<string, Entity>();


		public IEnumerator<IServiceRequestStatus> Initialize()
		{
			_db = SerializationFrontEnd.Accept<DB>(ResourcePaths.Products);
			_db.Init();

			for(int i = 0; i < _db.Entities.Count; ++i)
			{
				_entities.Add(_db.Entities[i].Id, _db.Entities[i]);
			}

			yield return ServiceRequestStatus.Success;
		}

		public bool Initialized
		{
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

		/// <summary>
		/// Scans linearly for the first product whose ProductIAPCostData Sku equals sku. Products
		/// without cost data are skipped, and no match gives null.
		/// </summary>
		private Entity GetEntityBySku(string sku)
		{
			foreach (KeyValuePair<string, Entity> pair in _entities)
			{
				if (pair.Value.GetComponent<ProductIAPCostData>() != null && pair.Value.GetComponent<ProductIAPCostData>().Sku == sku)
				{
					return pair.Value;
				}
			}

			return null;
		}

		public Entity GetProduct(string id)
		{
			return GetEntity(id);
		}

		public Entity GetProductBySku(string sku)
		{
			return GetEntityBySku(sku);
		}

		public List<Entity> GetProducts()
		{
			return _entities.Values.ToList();
		}

		public List<string> GetProductIds()
		{
			return _entities.Keys.ToList();
		}

		public IEnumerable<Entity> GetProductsByTag(string tag)
		{
			// Evaluated lazily: filtering happens when the result is enumerated and uses the
			// dictionary as it is then. Entities with null Tags are skipped.
			return _entities.Values.Where(x => x.Tags != null && x.Tags.Contains(tag));
		}

		public IEnumerable<ProductIAPCostData> GetAllProductIAPCostData()
		{
			// Reads the DB's component table directly, so Initialize must have run first.
			return _db.GetComponentTable<ProductIAPCostData>();
		} 

		public void Reset() {}
	}
}
