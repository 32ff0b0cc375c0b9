// Stand-in for Unity's UnityEngine.AddComponentMenu (not the engine): an editor menu entry; no effect headless.
using System;
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
