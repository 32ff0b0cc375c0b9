/*
 * Reads local files for the backend, preferring a copy under persistentDataPath and falling back
 * to a TextAsset in Resources. Each method completes its GenericResource before returning it, so a
 * caller's OnReady runs immediately. The text and byte reads fail the resource with
 * GenericResourceError.Error when neither source exists. GetFileMD5 returns a lowercase hex MD5 of
 * whichever source it finds, or null.
 */
using UnityEngine;

namespace Lorrorio.Backend
{
    public static class LocalContentProvider
    {
        /// <summary>
        /// Resources.Load takes paths without extensions, so the extension is dropped:
        /// "config/items.json" gives "config/items", and "items.json" gives "items" with no leading
        /// slash.
        /// </summary>
        private static string AssetFilePath(string filePath)
        {
            var directory = System.IO.Path.GetDirectoryName(filePath);
            return directory + (string.IsNullOrEmpty(directory) ? string.Empty : "/") + System.IO.Path.GetFileNameWithoutExtension(filePath);
        }

        public static GenericResource<string> GetStaticFile(string filePath)
        {
            var promise = new GenericResource<string>();
            // filePath is relative, so "a/b.txt" is looked for at persistentDataPath + "/a/b.txt".
            string path = Application.persistentDataPath + "/" + filePath;
            if (System.IO.File.Exists(path))
            {
                promise.FulfillPromise(System.IO.File.ReadAllText(path));
            }
            else
            {
                var assetName = AssetFilePath(filePath);
                var asset_file = Resources.Load<TextAsset>(assetName);
                if (asset_file == null)
                {
                    promise.FulfillError(GenericResourceError.Error, "Unable to load the local file : " + filePath);
                }
                else
                {
                    promise.FulfillPromise(asset_file.text);
                }
            }

            return promise;
        }

        public static GenericResource<byte[]> GetStaticFileBytes(string filePath)
        {
            var promise = new GenericResource<byte[]>();
            var path = Application.persistentDataPath + "/" + filePath;
            if (System.IO.File.Exists(path))
            {
                promise.FulfillPromise(System.IO.File.ReadAllBytes(path));
            }
            else
            {
                var assetName = AssetFilePath(filePath);

                // The fallback is still a TextAsset; its bytes property gives the raw content of
                // the imported file.
                var asset_file = Resources.Load<TextAsset>(assetName);
                if (asset_file == null)
                {
                    promise.FulfillError(GenericResourceError.Error, "Unable to load the local file : " + filePath);
                }
                else
                {
                    promise.FulfillPromise(asset_file.bytes);
                }
            }

            return promise;
        }

        /// <summary>
        /// A file on disk is hashed as a stream; otherwise the TextAsset's bytes are hashed.
        /// </summary>
        public static string GetFileMD5(string filePath)
        {
            var path = Application.persistentDataPath + "/" + filePath;
            if (System.IO.File.Exists(path))
            {
                string file_hash = string.Empty;
                using (System.IO.Stream stream = System.IO.File.OpenRead(path))
                {
                    file_hash = Cryptography.MD5(stream);
                    stream.Close();
                }

                return file_hash;
            }

            var assetName = AssetFilePath(filePath);

            var asset_file = Resources.Load<TextAsset>(assetName);
            if (asset_file != null)
            {
                return Cryptography.MD5(asset_file.bytes);
            }

            return null;
        }
    }
}
