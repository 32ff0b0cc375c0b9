// Stand-in for Unity's UnityEngine.AssetBundleRequest (not the engine): an asset load from a bundle, finished on the next frame; the
// stand-in's bundles hold no assets, so the asset is null.
namespace UnityEngine
{
    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest() : base(null) { }
        public Object asset { get { return null; } }
    }
}
