/*
 * Reads and writes a property described by a PropertyInfoSignature. Each signature is resolved
 * once and its PropertyInfo is cached in a static dictionary keyed by the signature. A null target
 * means a static property, and index arguments are always null, so only non-indexed properties are
 * handled.
 */
using System.Reflection;
using System.Collections.Generic;

using UnityEngine;


namespace Lorrorio.Unity.Flow
{
    public sealed class PropertyCache
    {
        private static readonly Dictionary<PropertyInfoSignature, PropertyInfo> _cache = new Dictionary<PropertyInfoSignature, PropertyInfo>();

        public static object Get(PropertyInfoSignature signature)
        {
            return Get(signature, null);
        }

        public static object Get(PropertyInfoSignature signature, object thisObject)
        {
            PropertyInfo propertyInfo = null;

            // Get and Set share the cache, so a signature resolved by either one is reused by the
            // other.
            if (!_cache.TryGetValue(signature, out propertyInfo))
            {
                propertyInfo = signature.GetPropertyInfo();

                _cache.Add(signature, propertyInfo);
            }

            // Unlike MethodCache, exceptions here pass through without being wrapped.
            var v = propertyInfo.GetValue(thisObject, null);

            return v;
        }

        public static void Set(PropertyInfoSignature signature, object obj)
        {
            Set(signature, null, obj);
        }

        public static void Set(PropertyInfoSignature signature, object thisObject, object obj)
        {
            PropertyInfo propertyInfo = null;

            if (!_cache.TryGetValue(signature, out propertyInfo))
            {
                propertyInfo = signature.GetPropertyInfo();

                _cache.Add(signature, propertyInfo);
            }

            propertyInfo.SetValue(thisObject, obj, null);
        }
    }
}
