/*
 * Transform versions of the GameObject component helpers, plus a builder for a slash-separated
 * hierarchy path.
 */
using GALROTEC.Flow.GameObjectExtensions;
using UnityEngine;

namespace GALROTEC.Flow.TransformExtensions
{
	public static class TransformExtensions
	{
		public static string FullPathString(this Transform transform)
		{
			string str = transform.name;

			// Walks up to the root and adds each parent's name in front, giving for example
			// Canvas/List/Item.
			while (transform.parent != null)
			{
				transform = transform.parent;
				str = transform.name + "/" + str;
			}

			return str;
		}

		public static T[] GetComponentsOnlyInFirstChildren<T>(this Transform t, bool includeInative = false) where T : Component
        {
			return t.gameObject.GetComponentsOnlyInFirstChildren<T>(includeInative);
        }

		public static T GetOrAddComponent<T>(this Transform t) where T : Component
		{
			return t.gameObject.GetOrAddComponent<T>();
		}
	}
}
