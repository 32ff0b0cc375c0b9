/*
 * Keeps a process-wide registry of IComponent objects, grouped first by type and then by string
 * Id, with every access done under a lock on the outer dictionary. Registering assigns a new GUID
 * Id when the component has none and ignores a second registration under an Id already present.
 * Lookups and removals go through the same two-level map. The generic methods key by the type
 * argument, while the non-generic RegisterComponent keys by the runtime type, so the same object
 * can be filed under different types depending on which form registered it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Model;
using PRIDEREN.Utilities;

namespace PRIDEREN.Data
{
    public class ComponentManager
    {
		public static readonly ComponentManager Instance = new ComponentManager();
        /// <summary>
        /// The outer key is the component type; the inner key is the component Id.
        /// </summary>
        private Dictionary<Type, Dictionary<string, IComponent>> _components = new Dictionary<Type, Dictionary<string, IComponent>>();
        /// <summary>
        /// Shared scratch slot used as the out target for the inner map by each method, always
        /// while holding the lock.
        /// </summary>
        private Dictionary<string, IComponent> _map;

		public ComponentManager()
		{}

		public void Init()
		{
			// Replaces the whole registry, dropping everything registered before.
			_components = new Dictionary<Type, Dictionary<string, IComponent>>();
		}

		public T RegisterComponent<T>(T component) where T : IComponent
		{
			lock (_components)
			{
				// Buckets by the generic argument T rather than the runtime type, so a subclass
				// registered through a base-type T is filed under the base type.
				if (!_components.TryGetValue(typeof(T), out _map))
				{
					_map = new Dictionary<string, IComponent>();
					_components.Add(typeof(T), _map);
				}
				string sKey = component.Id;
				if (string.IsNullOrEmpty(sKey))
				{
					// A null or empty Id gets a new GUID string, written back onto the component
					// so callers can find it later.
					sKey = Guid.NewGuid().ToString();
					component.Id = sKey;
				}
				// A duplicate Id keeps the existing entry and returns the passed component without
				// replacing the stored one.
				if (_map.ContainsKey(sKey))
				{
					// Already registered
					return component;
				}
                _map.Add(sKey, component);
                return component;
			}
		}

		public IComponent RegisterComponent(IComponent component)
		{
			lock (_components)
			{
				// Uses the runtime type, which a generic lookup matches only when T is exactly
				// that type.
				Type type = component.GetType();
				if (!_components.TryGetValue(type, out _map))
				{
					_map = new Dictionary<string, IComponent>();
					_components.Add(type, _map);
				}
				string sKey = component.Id;
				if (string.IsNullOrEmpty(sKey))
				{
					sKey = Guid.NewGuid().ToString();
					component.Id = sKey;
				}
				if (_map.ContainsKey(sKey))
				{
					// Already registered
					return component;
				}
                _map.Add(sKey, component);
                return component;
			}
		}

		public T GetComponent<T>(string id) where T : IComponent
		{
			lock (_components)
			{
				if (!_components.TryGetValue(typeof(T), out _map))
				{
					return default(T);
				}
				IComponent component;
				if (!_map.TryGetValue(id, out component))
				{
					return default(T);
				}
				// Entries under typeof(T) are always assignable to T, because both register
				// methods file objects under a type they are assignable to.
				return (T)component;
			}
		}

		public bool TryGetComponent<T>(string id, out T t) where T : IComponent
		{
			lock (_components)
			{
				// t is set to default first so that it has a value on every false return.
				t = default(T);
				if (!_components.TryGetValue(typeof(T), out _map))
				{
					return false;
				}
				IComponent component;
				if (!_map.TryGetValue(id, out component))
				{
					return false;
				}
                t = (T)component;
                return true;
			}
		}

		public IComponent GetComponent(Type type, string id)
		{
			lock (_components)
			{
				if (!_components.TryGetValue(type, out _map))
				{
					return null;
				}
				IComponent component;
				if (!_map.TryGetValue(id, out component))
				{
					return null;
				}
				return component;
			}
		}

		/// <summary>
		/// Scans every type bucket and returns the first match; an Id present under two types
		/// returns whichever bucket the enumeration reaches first.
		/// </summary>
		public IComponent GetComponent(string id)
		{
            lock (_components)
            {
                foreach (KeyValuePair<Type, Dictionary<string, IComponent>> type in _components)
                {
                    IComponent component;
					if (type.Value.TryGetValue(id, out component))
					{
						return component;
					}
				}
				return null;
			}
		}

		public bool RemoveComponent<T>(string id) where T : IComponent
		{
			lock (_components)
			{
				if (!_components.TryGetValue(typeof(T), out _map))
				{
					return false;
				}

				// Returns false when the Id is absent; the type bucket itself is kept even after
				// its last entry is removed.
				if (!_map.Remove(id))
				{
					return false;
				}
				return true;
			}
		}

		public bool RemoveComponent(Type type, string id)
		{
			lock (_components)
			{
				if (!_components.TryGetValue(type, out _map))
				{
					return false;
				}

				if (!_map.Remove(id))
				{
					return false;
				}
				return true;
			}
		}
    }
}
