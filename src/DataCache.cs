/*
 * Keeps one stored object per Cache key and runs at most one pending fetch per key. AcquireCache
 * starts a coroutine for PlaneswalkerProducts only when no query for that key is pending, and
 * otherwise reuses the pending one; in both cases it queues onDone. When the fetch ends, the
 * coroutine stores the product list through the application context's DataCache, removes the
 * pending query and invokes every queued callback. Callers then read the list with GetCachedData
 * or TryGetCachedData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Core;
using UnityEngine;
using PRIDEREN.Service.Generic;
using PRIDEREN.Service;
using Product = PRIDEREN.Model.Product;

public class DataCache
{
	public enum Cache
	{
		PlaneswalkerProducts
	}

	private class CacheQuery
	{
		public Coroutine Routine { get; set; }

		private List<Action> _callbacks = new List<Action>(); 
		public List<Action> Callbacks
		{
			get { return _callbacks; }
		}
	}

	/// <summary>
	/// An entry exists only from the moment AcquireCache starts a fetch until that fetch's
	/// coroutine finishes.
	/// </summary>
	readonly Dictionary<Cache, CacheQuery> _queries = new Dictionary<Cache, CacheQuery>();

	readonly Dictionary<Cache, object> _caches = new Dictionary<Cache, object>();

	public DataCache()
	{
	}

	public bool HasCachedData(Cache cache)
	{
		object cachedData;
		if (_caches.TryGetValue(cache, out cachedData))
		{
			// A key that was stored with a null value counts as having no data.
			return cachedData != null;
		}

		return false;
	}

	public bool TryGetCachedData<T>(Cache cache, out T data) where T : new()
	{
		object cachedData;
		bool success = _caches.TryGetValue(cache, out cachedData);
		// The cast runs even when the lookup fails, so for a reference type T a missing key gives
		// null together with false.
		data = (T)cachedData;
		return success;
	}

	public T GetCachedData<T>(Cache cache) where T : new()
	{
		T data;
		TryGetCachedData<T>(cache, out data);
		return data;
	}

	public void CacheData<T>(Cache cache, T data) where T : new()
	{
		if (_caches.ContainsKey(cache))
		{
			_caches[cache] = data;
		}
		else
		{
			_caches.Add(cache, data);
		}
	}
	
	public void AcquireCache(Cache cache, Action onDone = null)
	{
		CacheQuery query = null;

		switch (cache)
		{
			case Cache.PlaneswalkerProducts:
			{
				if (!_queries.ContainsKey(cache))
				{
					query = new CacheQuery() { Routine = CoroutineHelper.Instance.StartCoroutine(AcquirePlaneswalkerProductsCache(onDone))};
					_queries.Add(cache, query);
				}
				else
				{
					query = _queries[cache];
				}
				break;
			}
		}

		// Callers arriving while a fetch is pending join its callback list, so each one is
		// notified once when that single fetch ends. A key that no case handles leaves query null,
		// and onDone is never called.
		if (query != null && onDone != null)
		{
			query.Callbacks.Add(onDone);
		}
	}

	IEnumerator AcquirePlaneswalkerProductsCache(Action onDone)
	{
		IEnumerator<ServiceRequestStatus<IEnumerable<Product>>> request = NetworkPurchaseService.GetPlaneswalkerProducts();
		yield return CoroutineHelper.Instance.StartCoroutine(request);

		// If the request fails or returns no payload, nothing is stored but the callbacks still
		// run, so a callback should check HasCachedData.
		if (request.Current != null && request.Current.Payload != null)
		{
			List<Product> planeswalkerProducts = request.Current.Payload.ToList();
			ApplicationContextProxy.ApplicationContext.DataCache.CacheData(Cache.PlaneswalkerProducts, planeswalkerProducts);
		}

		CacheQuery query = _queries[Cache.PlaneswalkerProducts];
		// The query is removed before the callbacks run, so a callback can call AcquireCache again
		// and start a new fetch.
		_queries.Remove(Cache.PlaneswalkerProducts);

		for (int i = 0; i < query.Callbacks.Count; i++)
		{
			if (query.Callbacks[i] != null)
				query.Callbacks[i]();
		}
	}
}
