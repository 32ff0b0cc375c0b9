/*
 * Wraps a loaded AssetBundle with its manifest hash, bundle name and source root, plus a reference
 * count that unloads the bundle when released. The hash code comes from the hash and bundle pair.
 */
using System;
using Lorrorio.Core;
using UnityEngine;

namespace Lorrorio.Unity.AssetBundleManager
{
    public class LoadedAssetBundle
    {
        private readonly Tuple<Hash128, AssetBundle> _content;
        private int _count;
        private readonly string _bundleName;
        private readonly string _source;

        public LoadedAssetBundle(Hash128 version, AssetBundle assetBundle, string bundleName, string source)
        {
            _content = new Tuple<Hash128, AssetBundle>(version, assetBundle);
            _bundleName = bundleName;
            _source = source;
        }

        public Hash128 Version
        {
            get { return _content.Item1; }
        }

        public AssetBundle AssetBundle
        {
            get { return _content.Item2; }
        }

        public string BundleName
        {
            get { return _bundleName; }
        }

        public string Source
        {
            get { return _source; }
        }

        public int Count
        {
            get { return _count; }
        }

        public override int GetHashCode()
        {
            return _content.GetHashCode();
        }

        public void Increment()
        {
            ++_count;
        }

        /// <summary>
        /// A new instance starts at 0, so Decrement makes it -1 and unloads the bundle with false,
        /// keeping objects already loaded from it; Loaded then returns false.
        /// </summary>
        public void Decrement()
        {
            if (--_count <= 0)
            {
                _content.Item2.Unload(false);
            }
        }

        public bool Loaded()
        {
            return _count > 0;
        }
    }
}
