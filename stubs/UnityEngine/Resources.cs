// Stand-in for Unity's UnityEngine.Resources (not the engine): prefabs come from ContentTable.Prefabs (the start's table), texts and
// images from files under Application.dataPath/Resources (path without extension, as in Unity).
using System;
using System.Collections.Generic;
using System.IO;
namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] s_ImageExtensions = { ".png", ".jpg", ".jpeg" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            Object o;
            if (!s_Loaded.TryGetValue(path, out o) || !o) o = s_Loaded[path] = Find(path);
            if (o is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)o).GetComponent(type);
            return type.IsInstanceOfType(o) ? o : null;
        }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest(() => Load(path, typeof(T))); }

        static Object Find(string path)
        {
            ObjectSpec spec;
            if (ContentTable.Prefabs.TryGetValue(path, out spec)) return ContentTable.Build(new[] { spec }, true)[0];
            string file = Path.Combine(EngineLoop.DataFolder, "Resources", path);
            foreach (string ext in s_TextExtensions)
                if (File.Exists(file + ext)) return new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
            foreach (string ext in s_ImageExtensions)
                if (File.Exists(file + ext)) { var t = new Texture2D(2, 2); t.LoadImage(File.ReadAllBytes(file + ext)); t.name = Path.GetFileName(path); return t; }
            return null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            // Only drops the cache entries for this object, so the next Load of that path builds
            // or reads it again; Unity frees the asset itself.
            foreach (var kv in new List<KeyValuePair<string, Object>>(s_Loaded)) if (kv.Value == assetToUnload) s_Loaded.Remove(kv.Key);
        }
        /// <summary>
        /// Finishes without unloading anything or touching the Load cache, unlike Unity.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(() => { }); }
    }
}
