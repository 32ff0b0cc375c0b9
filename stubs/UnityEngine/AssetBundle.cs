// Stand-in for Unity's UnityEngine.AssetBundle (not the engine): the engine's bundle format can't be read headless, so a bundle
// loaded from bytes holds no assets: LoadAsset finds nothing, as for a name the bundle lacks.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromMemory(byte[] binary) { return binary == null ? null : new AssetBundle(); }
        public Object LoadAsset(string name) { return null; }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest(); }
        public void Unload(bool unloadAllLoadedObjects) { Object.DestroyImmediate(this); }
    }
}
