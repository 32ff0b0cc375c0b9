using System.Reflection;
using UnityEngine;

namespace Lorrorio.Core.Extensions
{
    public static class ComponentExtensions
    {
        /// <summary>
        /// Adds a component of the same type to the target and copies the fields of the source's
        /// own classes (those below the engine's base classes) into it.
        /// </summary>
        public static Component CopyComponentTo(this Component self, GameObject target)
        {
            var type = self.GetType();
            var copy = target.AddComponent(type);
            for (var t = type; t != null && t.Assembly == type.Assembly; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, field.GetValue(self));
                }
            }
            return copy;
        }

        /// <summary>
        /// Sets the component to the object's T, and tells whether it has one.
        /// </summary>
        public static bool TryGetComponent<T>(this Component self, ref T component) where T : Component
        {
            component = self.GetComponent<T>();
            return component != null;
        }
    }
}
