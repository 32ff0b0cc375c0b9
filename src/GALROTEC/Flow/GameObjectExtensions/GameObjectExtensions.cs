/*
 * Component lookups for GameObjects: one keeps only components on direct children, the other
 * returns an existing component or adds one.
 */
using System.Collections.Generic;

using UnityEngine;

namespace GALROTEC.Flow.GameObjectExtensions
{
	public static class GameObjectExtensions
	{

		public static T[] GetComponentsOnlyInFirstChildren<T>(this GameObject go, bool includeInative = false) where T : Component
        {
            List<T> components = new List<T>();
            go.GetComponentsInChildren<T>(includeInative, components);
            // GetComponentsInChildren also returns components on go itself and on deeper
            // descendants, so only those whose parent is go are kept.
            components.RemoveAll(c => c.transform.parent != go.transform);
            return components.ToArray();
        }

		public static T GetOrAddComponent<T>(this GameObject go) where T : Component
		{
			T component = go.GetComponent<T>();

			// Unity's bool conversion also treats a destroyed component as missing.
			if (!component)
			{
				component = go.AddComponent<T>();
			}

			return component;
		}
	}
}
