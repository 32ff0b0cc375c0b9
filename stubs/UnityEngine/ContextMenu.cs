// Stand-in for Unity's UnityEngine.ContextMenu (not the engine): an editor menu entry; no effect headless.
using System;
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
