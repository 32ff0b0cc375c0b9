/*
 * Invokes methods described by a MethodInfoSignature through reflection. Each signature is
 * resolved once and its MethodInfo is kept in a static dictionary keyed by the signature's Equals
 * and GetHashCode. Any exception from the call is rethrown, wrapped together with the signature
 * text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Lorrorio.Unity.Flow
{
    public sealed class MethodCache
    {
        /// <summary>
        /// Shared by all callers, never cleared, and not synchronized.
        /// </summary>
        private static readonly Dictionary<MethodInfoSignature, MethodInfo> _cache = new Dictionary<MethodInfoSignature, MethodInfo>();

        public static object Invoke(MethodInfoSignature signature, params object[] parameters)
        {
            // A null target means the method is called as static.
            return Invoke(signature, null, parameters);
        }

        public static object Invoke(MethodInfoSignature signature, object thisObject, params object[] parameters)
        {
            MethodInfo methodInfo = null;

            // A signature that does not resolve is cached as null; calling it later fails inside
            // the try block and surfaces as the wrapped exception.
            if (!_cache.TryGetValue(signature, out methodInfo))
            {
                methodInfo = signature.GetMethodInfo();

                _cache.Add(signature, methodInfo);
            }

            object v = null;

            try
            {
                v = methodInfo.Invoke(thisObject, parameters);
            }
            catch (Exception e)
            {
                // The message combines the signature's ToString with the caught exception's text;
                // the caught exception is not set as InnerException.
                throw new Exception(signature + ": " + e);
            }

            return v;
        }
    }
}
