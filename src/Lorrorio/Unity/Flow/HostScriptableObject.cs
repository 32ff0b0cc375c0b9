/*
 * A host for ScriptableObject assets, which cannot run coroutines themselves, so they forward them
 * to the root HostComponent of their parent chain.
 */
using System;
using System.Collections;

using UnityEngine;

namespace Lorrorio.Unity.Flow
{
    public abstract class HostScriptableObject : ScriptableObject, IHost
    {
        public UnityEngine.Object Asset { get { return this; } }

        public void SetParentHost<T>(T host) where T : IHost
        {
            _parentHost = host;
        }
        IHost _parentHost = null;

        public T GetRootHost<T>() where T : class, IHost
        {
            if (_parentHost != null) return _parentHost.GetRootHost<T>();
            return this as T;
        }
        /// <summary>
        /// This needs a parent chain that ends at a HostComponent; otherwise GetRootHost returns
        /// null and the call throws.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator task)
        {
            var root = GetRootHost<HostComponent>();
            return root.StartCoroutine(task);
        }
        public void StopCoroutine(IEnumerator task)
        {
            var root = GetRootHost<HostComponent>();
            root.StopCoroutine(task);
        }
    }
}
