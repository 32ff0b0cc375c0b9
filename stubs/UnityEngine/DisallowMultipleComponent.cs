// Stand-in for Unity's UnityEngine.DisallowMultipleComponent (not the engine): an editor rule; no effect headless.
using System;
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DisallowMultipleComponent : Attribute { }
}
