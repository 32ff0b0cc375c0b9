// Stand-in for Unity's UnityEngine.AssetBundleManifest (not the engine): the bundles' hashes (none headless).
namespace UnityEngine
{
    public class AssetBundleManifest : Object
    {
        public Hash128 GetAssetBundleHash(string assetBundleName) { return new Hash128(); }
    }
}
