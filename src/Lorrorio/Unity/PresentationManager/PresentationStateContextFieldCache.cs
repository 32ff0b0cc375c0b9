/*
 * Resolves the fields of a PresentationStateContext type that carry
 * PresentationStateContextFieldAttribute, ordered by the index each attribute gives. The resulting
 * array is cached per type in a static dictionary shared by all callers. Types given by name are
 * looked up in the loaded "Assembly-CSharp" assembly. Every GetField overload narrows to the Type
 * overload, which returns null for a null type or an index outside the array.
 */
namespace Lorrorio.Unity.PresentationManager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using UnityEngine;

    /// <summary>
    /// Has only static members; no instance state is read.
    /// </summary>
    public abstract class PresentationStateContextFieldCache : MonoBehaviour
    {
        /// Assembly that will be used to procceed reflection, in current implementation
        /// Reflection is used to resolve context types by name
        private static readonly Assembly _assembly = Assembly.Load("Assembly-CSharp");
        /// <summary>
        /// Filled lazily by GetFields(Type) and never cleared here, so each type is reflected once
        /// and later calls reuse its array.
        /// </summary>
        private static readonly Dictionary<Type, FieldInfo[]> _cache = new Dictionary<Type, FieldInfo[]>();

        public static FieldInfo GetField(PresentationStateContext context, int index)
        {
            if (context == null)
            {
                return null;
            }

            return GetField(context.GetType(), index);
        }

        public static FieldInfo GetField(string contextType, int index)
        {
            if (string.IsNullOrEmpty(contextType))
            {
                return null;
            }

            // A name the assembly does not know gives a null type and so a null field, without the
            // error that GetFields(string) logs.
            return GetField(_assembly.GetType(contextType), index);
        }

        public static FieldInfo GetField(Type contextType, int index)
        {
            if (contextType == null)
            {
                return null;
            }

            var fields = GetFields(contextType);

            // With three marked fields, for example, index 3 or -1 gives null rather than
            // throwing.
            if (0 <= index && index < fields.Length)
            {
                return fields[index];
            }

            return null;
        }

        /// Get all fields of context ordered by attribute index
        /// \param contextType type of context
        public static FieldInfo[] GetFields(string contextType)
        {
            if (string.IsNullOrEmpty(contextType))
            {
                return null;
            }

            var contextInCsharp = _assembly.GetType(contextType);
            // Logs and returns null so callers can tell a bad type name from a type with no marked
            // fields, which gives an empty array.
            if (contextInCsharp == null)
            {
                Debug.LogError(string.Format("Unable to match context to type: {0}, check namespaces.", contextType));
                return null;
            }

            return GetFields(contextInCsharp);
        }

        /// Get all fields of context ordered by attribute index
        /// \param contextType type of context
        public static FieldInfo[] GetFields(Type contextType)
        {
            FieldInfo[] fields;

            if (!_cache.TryGetValue(contextType, out fields))
            {
                var attribute = typeof(PresentationStateContextFieldAttribute);

                // Takes public and non-public instance fields and keeps only those marked with the
                // attribute.
                var contextFields = contextType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                                               .Where(x => Attribute.IsDefined(x, attribute))
                                               .ToArray();

                fields = new FieldInfo[contextFields.Length];
                for (var i = 0; i < contextFields.Length; ++i)
                {
                    // Each field is placed at its attribute's Index, so indexes are expected to
                    // run from 0 to count minus 1. An index of 2 with only two marked fields is
                    // out of range and throws, and a repeated index overwrites the earlier field
                    // and leaves a slot null.
                    var custAttr = contextFields[i].GetCustomAttributes(attribute, false).Single() as PresentationStateContextFieldAttribute;
                    fields[custAttr.Index] = contextFields[i];
                }

                _cache.Add(contextType, fields);
            }

            return fields;
        }
    }
}
