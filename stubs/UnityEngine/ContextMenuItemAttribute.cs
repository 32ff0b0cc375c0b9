// Stand-in for Unity's UnityEngine.ContextMenuItemAttribute (not the engine): an editor menu entry; no effect headless.
using System;
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class ContextMenuItemAttribute : PropertyAttribute
    {
        public ContextMenuItemAttribute(string name, string function) { }
    }
}
