// Stand-in for Unity's UnityEngine.HeaderAttribute (not the engine): an inspector heading; no effect headless.
using System;
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
}
