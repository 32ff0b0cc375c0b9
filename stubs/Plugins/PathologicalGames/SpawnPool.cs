// Replacement for Path-o-logical Games' SpawnPool: spawns instances of prefabs under the pool's object,
// despawns them (inactive, kept for reuse) and spawns the kept ones again; OnSpawned and OnDespawned reach
// the instance's components.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";

		// The spawned instances, in spawn order.
		public List<Transform> _spawned = new List<Transform>();

		// Prefabs by name, for Spawn(string): every prefab spawned through this pool.
		private readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
		private readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();
		private readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

		private void Awake()
		{
			if (poolName == "")
			{
				poolName = transform.name.Replace("Pool", "").Replace("(Clone)", "");
			}
			PoolManager.Pools.Add(poolName, this);
		}

		private void OnDestroy()
		{
			SpawnPool registered;
			if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this)
			{
				PoolManager.Pools.Remove(poolName);
			}
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
		{
			prefabs[prefab.name] = prefab;
			List<Transform> kept;
			Transform inst;
			if (despawned.TryGetValue(prefab, out kept) && kept.Count > 0)
			{
				inst = kept[kept.Count - 1];
				kept.RemoveAt(kept.Count - 1);
			}
			else
			{
				inst = Instantiate(prefab);
				inst.name = prefab.name;
				prefabOf[inst] = prefab;
			}
			inst.SetParent(parent != null ? parent : transform, false);
			inst.position = pos;
			inst.rotation = rot;
			inst.gameObject.SetActive(true);
			_spawned.Add(inst);
			Broadcast(inst, "OnSpawned");
			return inst;
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			return Spawn(prefab, pos, rot, null);
		}

		public Transform Spawn(Transform prefab)
		{
			return Spawn(prefab, Vector3.zero, Quaternion.identity, null);
		}

		public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
		{
			return Spawn(prefab.transform, pos, rot, null);
		}

		public Transform Spawn(GameObject prefab, Transform parent)
		{
			return Spawn(prefab.transform, Vector3.zero, Quaternion.identity, parent);
		}

		public Transform Spawn(GameObject prefab)
		{
			return Spawn(prefab.transform);
		}

		// A prefab this pool has not spawned before is unknown by name: null.
		public Transform Spawn(string prefabName)
		{
			Transform prefab;
			return prefabs.TryGetValue(prefabName, out prefab) ? Spawn(prefab) : null;
		}

		public bool IsSpawned(Transform instance)
		{
			return _spawned.Contains(instance);
		}

		public void Despawn(Transform instance)
		{
			if (!_spawned.Remove(instance))
			{
				Debug.LogWarning(string.Format("SpawnPool {0}: {1} hasn't been spawned by this pool", poolName, instance.name));
				return;
			}
			Broadcast(instance, "OnDespawned");
			instance.gameObject.SetActive(false);
			instance.SetParent(transform, false);
			Transform prefab;
			if (prefabOf.TryGetValue(instance, out prefab))
			{
				List<Transform> kept;
				if (!despawned.TryGetValue(prefab, out kept))
				{
					despawned[prefab] = kept = new List<Transform>();
				}
				kept.Add(instance);
			}
		}

		public void DespawnAll()
		{
			foreach (Transform instance in new List<Transform>(_spawned))
			{
				Despawn(instance);
			}
		}

		/// <summary>
		/// Every object under the instance gets the message, inactive ones too, and with no
		/// argument. PoolManager's own SpawnPool passes the pool along with OnSpawned and
		/// OnDespawned.
		/// </summary>
		private static void Broadcast(Transform instance, string message)
		{
			foreach (Transform t in instance.GetComponentsInChildren<Transform>(true))
			{
				t.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
