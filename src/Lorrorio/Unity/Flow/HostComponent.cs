/*
 * A host MonoBehaviour that can be chained to a parent host. Coroutines started through it run on
 * the root HostComponent of that chain.
 */
using System;
using System.Collections;

using UnityEngine;

namespace Lorrorio.Unity.Flow
{
    public abstract class HostComponent : MonoBehaviour, IHost
    {
        public UnityEngine.Object Asset { get { return this; } }

        public void SetParentHost<T>(T host) where T : IHost
        {
            _parentHost = host;
        }
        IHost _parentHost = null;
        IHost _rootHost = null;

        public T GetRootHost<T>() where T : class, IHost
        {
            // Only a host without a parent caches itself as root; with a parent, every call walks
            // up the chain again. If this host is not a T, the cache stays null.
            if (_rootHost == null)
            {
                if (_parentHost != null) return _parentHost.GetRootHost<T>();
                _rootHost = this as T;
            }
            return _rootHost as T;
        }

        public Coroutine StartRootCoroutine(IEnumerator task)
        {
            var root = GetRootHost<HostComponent>();
            if (root == this) return StartCoroutine(task);
            return root.StartCoroutine(task);
        }
        public void StopRootCoroutine(IEnumerator task)
        {
            var root = GetRootHost<HostComponent>();
            if (root == this) StopCoroutine(task);
            root.StopCoroutine(task);
        }

    }

}
