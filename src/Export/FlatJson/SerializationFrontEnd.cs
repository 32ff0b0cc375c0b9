/*
 * Reads a JSON array of entity records and rebuilds a database derived from StaticDB from it. The
 * path and byte-array overloads each wrap their input in a StreamReader and pass it to the
 * StreamReader overload. That overload deserializes with a ComponentInfoConverter, then creates
 * and initializes a new T. It then recreates each entity with its name, tags, Id and
 * MixpanelTracker, and adds that entity's components in array order.
 */
using Newtonsoft.Json;
using PRIDEREN.Data;
using System.IO;

namespace Export.FlatJson
{
	public static class SerializationFrontEnd
	{
		public static T Accept<T> (string path, bool registerComponents = true) where T : StaticDB, new() {
			using (StreamReader reader = File.OpenText (path)) {
				return Accept<T> (reader, registerComponents);
			}
		}

		public static T Accept<T> (byte[] bytes, bool registerComponents = true) where T : StaticDB, new() {
			using (StreamReader reader = new StreamReader (new MemoryStream (bytes))) {
				return Accept<T> (reader, registerComponents);
			}
		}

		public static T Accept<T> (StreamReader streamReader, bool registerComponents = true) where T : StaticDB, new() {
			JsonTextReader jsonReader = new JsonTextReader (streamReader);
			JsonSerializer serializer = new JsonSerializer ();
			serializer.Converters.Add (new ComponentInfoConverter ());
			EntityInfo[] entitiesInfos = serializer.Deserialize<EntityInfo[]> (jsonReader);
			T staticDB = new T ();
			// Init runs on the new database before any CreateEntity or AddComponent call, so every
			// entity is created on an initialized database.
			staticDB.Init ();
			for (int i = 0; i < entitiesInfos.Length; i++) {
				EntityInfo entityInfo = entitiesInfos [i];
				Entity entity = staticDB.CreateEntity (entityInfo.Name, entityInfo.Tags);
				entity.Id = entityInfo.Id;
				entity.MixpanelTracker = entityInfo.MixpanelTracker;
				for (int j = 0; j < entityInfo.Components.Length; j++) {
					IComponent component = entityInfo.Components [j].Data;
					staticDB.AddComponent (entity, component, registerComponents);
				}
			}
			return staticDB;
		}
	}
}
