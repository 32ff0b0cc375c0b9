// Stand-in for Unity's UnityEngine.AssetBundleRequest (not the engine): an asset load from a bundle, finished on the next frame.
namespace UnityEngine
{
    public class AssetBundleRequest : AsyncOperation
    {
        readonly Object m_Asset;
        internal AssetBundleRequest(Object asset) : base(null) { m_Asset = asset; }
        public Object asset { get { return m_Asset; } }
    }
}
