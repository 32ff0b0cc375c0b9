using System.Collections;
using System.IO;
using UnityEngine;

namespace Lorrorio.Core.ApplicationStates
{
    public static class IOUtility
    {
        /// <summary>
        /// Copies the file of that name from the streaming assets to the persistent data folder,
        /// replacing the copy there.
        /// </summary>
        public static IEnumerator CopyFromStreamingAssetsToPersistantData(string fileName)
        {
            string source = Path.Combine(Application.streamingAssetsPath, fileName);
            string target = Path.Combine(Application.persistentDataPath, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(source, target, true);
            yield break;
        }
    }
}
