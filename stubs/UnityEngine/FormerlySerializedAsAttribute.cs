// Stand-in for Unity's UnityEngine.Serialization.FormerlySerializedAsAttribute (not the engine): an old field name for the serializer; no effect headless.
using System;
namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
