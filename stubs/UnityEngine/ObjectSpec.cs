// Stand-in (not the engine): one object of a scene or prefab as the start's table describes it, in place of a scene or prefab file.
using System.Collections.Generic;
namespace UnityEngine
{
    public sealed class ObjectSpec
    {
        public string Name;
        public bool Active = true;
        // Component type names (full or short); a type not in the build is reported and left out.
        public List<string> Components = new List<string>();
        // What the inspector would set: "field" (any component holding it), "Type.field" or "Type[n].field" (the n-th, from 0,
        // of several components of one type) -> value.
        // A string given to a field of an engine-object type names an object of the same scene or prefab, or else an asset
        // type by full name (the one asset of that type); a dictionary (field name -> value) fills a serializable class; null is the
        // inspector's None (the field is not wired).
        public Dictionary<string, object> Values = new Dictionary<string, object>();
        public List<ObjectSpec> Children = new List<ObjectSpec>();

        public ObjectSpec() { }
        public ObjectSpec(string name, params string[] components) { Name = name; Components.AddRange(components); }
    }
}
