/*
 * Loads a database by first trying the flat JSON reader. If that throws, it logs a warning and
 * falls back to Thrift JSON deserialization from the same source.
 */
using System;
using Newtonsoft.Json;
using PRIDEREN.Data;
using System.IO;
using Lorrorio.Unity.Serialization;
using Thrift.Protocol;
using Export.FlatJson;
using UnityEngine;

namespace Export
{
	public static class SerializationFrontEnd
	{
		public static T Accept<T> (string path) where T : StaticDB, TBase, new()
		{
			// A path with no extension goes through Unity Resources when a matching .bytes file
			// exists under Assets/Resources. For example, "cards" qualifies if cards.bytes is
			// there, while "cards.json" never does.
			bool forceResources = !Path.HasExtension (path) && File.Exists (Path.Combine ("Assets/Resources", path) + ".bytes");
			try {
				if (forceResources) {
					var asset = Resources.Load(path) as TextAsset;
					Debug.LogError("Trying to get from resources!!!" + typeof(T));
					return Accept<T>(asset.bytes);
				}
			return FlatJson.SerializationFrontEnd.Accept<T> (path, true);
			} catch (Exception e) {
				Debug.LogWarning (e);
			}
			// Reached only after the first attempt threw, for example because Resources.Load
			// returned no TextAsset and reading asset.bytes failed.
			if (forceResources) {
				return ThriftHelper.DeserializeFromJSONResources<T> (path);
			}
			return ThriftHelper.DeserializeFromJSONFile<T> (path);
		}

		public static T Accept<T> (byte[] bytes) where T: StaticDB, TBase, new() {
			try {
				return FlatJson.SerializationFrontEnd.Accept<T> (bytes, true);
			} catch (Exception e) {
				Debug.LogWarning (e);
			}
			return ThriftHelper.DeserializeFromByteArray<T, TJSONProtocol> (bytes);
		}
	}
}
