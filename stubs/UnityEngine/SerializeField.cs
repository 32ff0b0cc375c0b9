// Stand-in for Unity's UnityEngine.SerializeField (not the engine): marks a field the inspector serializes; the stand-in copies and wires these.
using System;
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
