using UnityEngine;

namespace Lorrorio.Core.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Destroys every child at the end of the frame.
        /// </summary>
        public static void DestroyAllChildren(this Transform self)
        {
            for (int i = self.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(self.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// GALROTEC's GetOrAddComponent, for the callers that look for it here.
        /// </summary>
        public static T GetOrAddComponent<T>(this Transform self) where T : Component
        {
            return GALROTEC.Flow.TransformExtensions.TransformExtensions.GetOrAddComponent<T>(self);
        }

        /// <summary>
        /// Destroys every child now.
        /// </summary>
        public static void DestroyAllChildrenImmediate(this Transform self)
        {
            for (int i = self.childCount - 1; i >= 0; i--)
            {
                Object.DestroyImmediate(self.GetChild(i).gameObject);
            }
        }
    }
}
