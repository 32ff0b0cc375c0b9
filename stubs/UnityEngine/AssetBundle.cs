// Stand-in for Unity's UnityEngine.AssetBundle (not the engine): the engine's bundle format can't be read headless, so a bundle is a
// plain zip with one entry an asset, named as the asset; the entry's extension gives the asset's type: ".manifest" an
// AssetBundleManifest, any other a TextAsset of the entry's bytes. Bytes that are no zip load no bundle (null), as in the engine.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>(System.StringComparer.OrdinalIgnoreCase);

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null) return null;
            var bundle = new AssetBundle();
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        var bytes = new MemoryStream();
                        using (Stream s = entry.Open()) s.CopyTo(bytes);
                        Object asset = Path.GetExtension(entry.Name) == ".manifest" ? (Object)new AssetBundleManifest(bytes.ToArray()) : new TextAsset(bytes.ToArray());
                        asset.name = Path.GetFileNameWithoutExtension(entry.Name);
                        bundle.m_Assets[asset.name] = asset;
                    }
            }
            catch (InvalidDataException) { return null; }
            return bundle;
        }
        public Object LoadAsset(string name) { Object asset; return m_Assets.TryGetValue(name, out asset) ? asset : null; }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest(LoadAsset(name) as T); }
        public void Unload(bool unloadAllLoadedObjects) { Object.DestroyImmediate(this); }
    }
}
