using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.Core.Extensions
{
    public static class GameObjectExtensions
    {
        public static void DestroyAllChildren(this GameObject self)
        {
            self.transform.DestroyAllChildren();
        }

        public static void DestroyAllChildrenImmediate(this GameObject self)
        {
            self.transform.DestroyAllChildrenImmediate();
        }

        /// <summary>
        /// Puts the object and everything under it on the layer.
        /// </summary>
        public static void SetLayerRecursively(this GameObject self, int layer)
        {
            self.layer = layer;
            foreach (Transform child in self.transform)
            {
                child.gameObject.SetLayerRecursively(layer);
            }
        }

        /// <summary>
        /// GALROTEC's GetOrAddComponent, for the callers that look for it here.
        /// </summary>
        public static T GetOrAddComponent<T>(this GameObject self) where T : Component
        {
            return GALROTEC.Flow.GameObjectExtensions.GameObjectExtensions.GetOrAddComponent<T>(self);
        }

        /// <summary>
        /// Sets the component to the object's T, and tells whether it has one.
        /// </summary>
        public static bool TryGetComponent<T>(this GameObject self, ref T component) where T : Component
        {
            component = self.GetComponent<T>();
            return component != null;
        }

        /// <summary>
        /// The objects under this one (not itself) that carry the tag, inactive ones included.
        /// </summary>
        public static GameObject[] FindChildrenWithTag(this GameObject self, string tag)
        {
            var found = new List<GameObject>();
            foreach (var child in self.GetComponentsInChildren<Transform>(true))
            {
                if (child.gameObject != self && child.CompareTag(tag))
                {
                    found.Add(child.gameObject);
                }
            }
            return found.ToArray();
        }

        public static void SetAllActive(this IEnumerable<GameObject> self, bool active)
        {
            foreach (var gameObject in self)
            {
                if (gameObject != null)
                {
                    gameObject.SetActive(active);
                }
            }
        }
    }
}
