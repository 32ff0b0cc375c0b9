using System.Collections;
using System.IO;
using UnityEngine.Networking;

namespace Solmevio.Utils
{
    /// <summary>
    /// Copies a file the build packs in StreamingAssets to the persistent data folder. The packed
    /// files are read as a web request, as they are inside the package on some platforms.
    /// </summary>
    public static class IOUtility
    {
        public static IEnumerator CopyFromStreamingAssetsToPersistantData(string fileName)
        {
            string source = Path.Combine(UnityEngine.Application.streamingAssetsPath, fileName);
            UnityWebRequest request = UnityWebRequest.Get(source);
            request.Send();
            while (!request.isDone)
            {
                yield return null;
            }
            if (string.IsNullOrEmpty(request.error))
            {
                File.WriteAllBytes(Path.Combine(UnityEngine.Application.persistentDataPath, fileName), request.downloadHandler.data);
            }
        }
    }
}
