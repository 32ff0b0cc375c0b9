// Stand-in for Unity's UnityEngine.PropertyAttribute (not the engine): base of the inspector's field attributes.
using System;
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }
}
