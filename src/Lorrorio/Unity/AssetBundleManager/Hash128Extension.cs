/*
 * Converts a Unity Hash128 to a Guid built from the bytes GetBytes returns.
 */
using System;
using UnityEngine;

namespace Lorrorio.Unity.AssetBundleManager
{
    public static class Hash128Extension
    {
        public static Guid ToGuid(this Hash128 thisObject)
        {
            return new Guid(thisObject.GetBytes());
        }
    }
}
