// Stand-in for Unity's UnityEngine.Networking.DownloadHandlerAssetBundle (not the engine): the downloaded bytes as an AssetBundle.
namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        public AssetBundle assetBundle { get; private set; }
        internal override void Receive(byte[] bytes) { assetBundle = AssetBundle.LoadFromMemory(bytes); base.Receive(bytes); }
    }
}
