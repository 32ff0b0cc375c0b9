/*
 * Abstract presenter base that forwards coroutines and component lookups to the presentation host
 * passed to Init. Init must be called first, since every forwarding member dereferences Host.
 */
using Lorrorio.Core;
using UnityEngine;

namespace Lorrorio.Unity.PresentationManager
{
    public abstract class Base
    {
        private IPresentationHost _host;
        private bool _waiting;

        /// <summary>
        /// Gets the presentation host.
        /// </summary>
        /// <value>
        /// The host.
        /// </value>
        public IPresentationHost Host { get { return _host; } }

        /// <summary>
        /// Initializes the specified presenter.
        /// </summary>
        /// <param name="host"></param>
        public virtual void Init(IPresentationHost host)
        {
            _host = host;
        }

        public Coroutine StartCoroutine(System.Collections.IEnumerator task)
        {
            return Host.StartRootCoroutine(task);
        }

        public void StopCoroutine(System.Collections.IEnumerator task)
        {
            Host.StopRootCoroutine(task);
        }


        public Coroutine StartCoroutine(CoreTask task)
        {
            return Host.StartRootCoroutine(task);
        }

        public Component GetComponent(string typeName)
        {
            return Host.GetComponent(typeName);
        }

        /// <summary>
        /// Prime decides whether the task runs at all: when it returns false, the enumerator ends
        /// at once without starting anything. Otherwise the task is started on the host, and this
        /// coroutine yields one frame at a time until the task reports Done, so a caller can yield
        /// on it to wait.
        /// </summary>
        public System.Collections.IEnumerator StartWaitCoroutine(CoreTask task)
        {
            if (task.Prime())
            {
                StartCoroutine(task);
                while (!task.Done)
                    yield return null;
            }
        }

    }
}
