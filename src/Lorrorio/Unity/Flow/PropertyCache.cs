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
            PropertyInfo methodInfo = null;

            if (!_cache.TryGetValue(signature, out methodInfo))
            {
                methodInfo = signature.GetPropertyInfo();

                _cache.Add(signature, methodInfo);
            }

            var v = methodInfo.GetValue(thisObject, null);

            return v;
        }

        public static void Set(PropertyInfoSignature signature, object obj)
        {
            Set(signature, null, obj);
        }

        public static void Set(PropertyInfoSignature signature, object thisObject, object obj)
        {
            PropertyInfo methodInfo = null;

            if (!_cache.TryGetValue(signature, out methodInfo))
            {
                methodInfo = signature.GetPropertyInfo();

                _cache.Add(signature, methodInfo);
            }

            methodInfo.SetValue(thisObject, obj, null);
        }
    }
}
