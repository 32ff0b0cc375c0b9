/*
 * Loads a texture from a URL as a coroutine-style enumerator. It reuses a copy saved under the
 * app's temporary cache path when one exists, and otherwise downloads the texture and saves its
 * bytes there.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using Lorrorio.Core.Generic;

public class ArtUtilities {

	public ArtUtilities() { }

	public static IEnumerator<TaskEnumeratorStatus<Texture2D>> DoLoadFromTempOrDownload(string url)
	{
		TaskEnumeratorStatus<Texture2D> status = TaskEnumeratorStatus<Texture2D>.Active;
		// The hashed URL names the cache file, so each URL maps to one file.
		string hash = Lorrorio.Backend.Cryptography.MD5(url);
		
		string tmpPath = Path.Combine(Application.temporaryCachePath, hash);

        if (File.Exists(tmpPath))
		{
			byte[] tmpBuffer = File.ReadAllBytes(tmpPath);
			Texture2D texture = new Texture2D(2, 2);
			texture.LoadImage(tmpBuffer);

			status = TaskEnumeratorStatus<Texture2D>.CreateSuccess(texture);
		}
		else
		{
			var www = new WWW(url);
			// Yields the Active status each step until the download finishes; a cache hit yields
			// only the final status.
			while(!www.isDone)
				yield return status;
			
			if (!String.IsNullOrEmpty(www.error))
            	status = TaskEnumeratorStatus<Texture2D>.CreateError(www.error);
			else
			{
				status = TaskEnumeratorStatus<Texture2D>.CreateSuccess(www.texture);

				try
	            {
	                byte[] tmpBuffer = www.bytes;
	                File.WriteAllBytes(tmpPath, tmpBuffer);
	            }
	            catch (Exception e)
	            {
	                Debug.LogWarning("Could not write in cache : " + e.ToString());
	            }
			}
		}

		yield return status;
	}
}
