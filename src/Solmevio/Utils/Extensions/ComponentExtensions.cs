using UnityEngine;

namespace Solmevio.Utils.Extensions
{
    public static class ComponentExtensions
    {
        /// <summary>
        /// Tells whether the component's object holds a T.
        /// </summary>
        public static bool HasComponent<T>(this Component self) where T : Component
        {
            return self.GetComponent<T>() != null;
        }
    }
}
