// Stand-in for Unity's UnityEngine.HideInInspector (not the engine): hides a field in the inspector; no effect headless.
using System;
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
