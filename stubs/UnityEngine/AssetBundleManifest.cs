// Stand-in for Unity's UnityEngine.AssetBundleManifest (not the engine): the bundles' hashes, read from a text of lines
// "bundle-name hash" (hash in 32 hex digits); a bundle it doesn't list has the invalid (zero) hash.
using System.Collections.Generic;
namespace UnityEngine
{
    public class AssetBundleManifest : Object
    {
        readonly Dictionary<string, Hash128> m_Hashes = new Dictionary<string, Hash128>();
        internal AssetBundleManifest(byte[] text)
        {
            foreach (string line in System.Text.Encoding.UTF8.GetString(text).Split('\n'))
            {
                string[] parts = line.Trim().Split(' ');
                if (parts.Length == 2) m_Hashes[parts[0]] = Hash128.Parse(parts[1]);
            }
        }
        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            Hash128 hash;
            return m_Hashes.TryGetValue(assetBundleName, out hash) ? hash : new Hash128();
        }
    }
}
