/*
 * Builds paths under the streaming-assets and persistent-data folders. With includeProtocol set it
 * returns URL forms; the streaming one uses the Android jar:file form that points inside the
 * application archive.
 */
using System.IO;
using UnityEngine;

public class PathUtilities : MonoBehaviour {

	public static string GetStreamingAssetPath(string path, bool includeProtocol = false) {
		if (includeProtocol) {
			return Path.Combine ("jar:file://" + Application.dataPath + "!/assets/", path);
		}

		return Path.Combine(Application.streamingAssetsPath, path);
	}

	public static string GetPersistantDataPath(string path, bool includeProtocol = false) {
		if (includeProtocol) {
			return Path.Combine ("file:///" + Application.persistentDataPath, path);
		}
		
		return Path.Combine(Application.persistentDataPath, path);
	}
}
