using System.Collections;
using Lorrorio.Unity.Flow;
using UnityEngine;

namespace Lorrorio.Unity.PresentationManager
{
    /// <summary>
    /// The object a presentation runs on: its coroutines and the state components it looks up by
    /// name.
    /// </summary>
    public interface IPresentationHost : IFlowHost
    {
        Presentation Presentation { get; }
        Coroutine StartRootCoroutine(IEnumerator task);
        void StopRootCoroutine(IEnumerator task);
        Component GetComponent(string typeName);
    }
}
