/*
 * Hosts a Presentation on a GameObject. Awake initializes the presentation with this component as
 * its host, and Init starts its Run coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using UnityEngine;

namespace Lorrorio.Unity.PresentationManager
{
    public sealed class PresentationHostComponent : HostComponent, IPresentationHost, ISerializationCallbackReceiver
    {
        [SerializeField]
        Presentation _presentation;
        public Presentation Presentation
        {
            get
            {
                return _presentation;
            }
        }
        [SerializeField]
        string _rootState;
        Coroutine _coroutine;
        public void OnBeforeSerialize()
        {
        }
        public void OnAfterDeserialize()
        {
        }
        public void Awake()
        {
            _presentation.Init(this);
        }
        public IFlow Flow
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Starts the run only once; later calls are ignored while a coroutine reference is held.
        /// </summary>
        public void Init(IList<string> states)
        {
            if (_coroutine == null)
            {
                _coroutine = StartCoroutine(_presentation.Run(states));
            }
        }
        /// <summary>
        /// Explicit interface member that forwards a lookup by type name to Unity's GetComponent.
        /// </summary>
        Component IPresentationHost.GetComponent(string typeName)
        {
            return GetComponent(typeName);
        }
    }
}
