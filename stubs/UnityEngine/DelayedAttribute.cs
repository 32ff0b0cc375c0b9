// Stand-in for Unity's UnityEngine.DelayedAttribute (not the engine): an inspector edit mode; no effect headless.
using System;
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class DelayedAttribute : PropertyAttribute { }
}
