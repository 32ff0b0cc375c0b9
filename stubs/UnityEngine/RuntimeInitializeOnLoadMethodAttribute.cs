// Stand-in for Unity's UnityEngine.RuntimeInitializeOnLoadMethodAttribute (not the engine): marks a static method the start calls after the first scene loads.
using System;
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
