// Stand-in for Unity's UnityEngine.ExecuteInEditMode (not the engine): runs a script in the editor; no effect headless.
using System;
namespace UnityEngine
{
    public sealed class ExecuteInEditMode : Attribute { }
}
