using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace Lorrorio.Core
{
    /// <summary>
    /// Loads a texture: from the cache file under the persistent data folder when it is there,
    /// otherwise from the URL, keeping the bytes in the cache file when asked to. The callback, if
    /// any, gets the texture, or null when the download failed.
    /// </summary>
    public class Texture2DRequest
    {
        public Texture2DRequest(string url, string cachePath, bool saveToCache, Action<Texture2D> onDone)
        {
            string path = Path.Combine(Application.persistentDataPath, cachePath);
            CoroutineHelper.Instance.StartCoroutine(DoRequest(url, path, saveToCache, onDone));
        }

        private static IEnumerator DoRequest(string url, string path, bool saveToCache, Action<Texture2D> onDone)
        {
            Texture2D texture = null;
            if (File.Exists(path))
            {
                texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(path));
            }
            else
            {
                var www = new WWW(url);
                while (!www.isDone)
                    yield return null;

                if (String.IsNullOrEmpty(www.error))
                {
                    texture = www.texture;
                    if (saveToCache)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        File.WriteAllBytes(path, www.bytes);
                    }
                }
                else
                {
                    Debug.LogWarning("Texture2DRequest " + url + ": " + www.error);
                }
            }

            if (onDone != null)
                onDone(texture);
        }
    }
}
