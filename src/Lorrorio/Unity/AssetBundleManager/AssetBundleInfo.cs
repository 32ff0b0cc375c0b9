/*
 * Immutable record that pairs an asset bundle's name with its Hash128 version and a source string,
 * all set once by the constructor.
 */
using System;
using UnityEngine;

namespace Lorrorio.Unity.AssetBundleManager
{
    public struct AssetBundleInfo
    {
        public readonly string BundleName;
        public readonly Hash128 Version;
        public readonly string Source;

        public AssetBundleInfo(string bundleName, Hash128 version, string source)
        {
            BundleName = bundleName;
            Version = version;
            Source = source;
        }
    }
}
