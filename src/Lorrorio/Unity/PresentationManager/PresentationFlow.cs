/*
 * Adds six lists of presentation-specific node types to the default flow, and a ScriptableObject
 * wraps one such flow as an asset. _nodesLists returns a new list on each read, with the base
 * lists first and these six appended after them, so the flow sees all of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using UnityEngine;

namespace Lorrorio.Unity.PresentationManager
{
    [Serializable]
    public sealed class PresentationFlow : DefaultFlow
    {
        [SerializeField]
        List<SetRelativeTargetNode> _setRelativeTargetNode = new List<SetRelativeTargetNode>();
        [SerializeField]
        List<EventDispatcherViewNode> _eventDispatcherViewNode = new List<EventDispatcherViewNode>();
        [SerializeField]
        List<PresentationStateContextViewNode> _presentationStateContextViewNode = new List<PresentationStateContextViewNode>();
        [SerializeField]
        List<CurrentPresentationNode> _currentPresentationNode = new List<CurrentPresentationNode>();
        [SerializeField]
        List<LoadLevelNode> _loadLevelNode = new List<LoadLevelNode>();
        [SerializeField]
        List<SubPresentationNode> _subPresentationNode = new List<SubPresentationNode>();
        
        protected override IList<IList> _nodesLists
        {
            get
            {
                return new List<IList>(base._nodesLists)
                {
                    _setRelativeTargetNode,
                    _eventDispatcherViewNode,
                    _presentationStateContextViewNode,
                    _currentPresentationNode,
                    _loadLevelNode,
                    _subPresentationNode,
                };
            }
        }
    }

    public class PresentationFlowScriptableObject : FlowScriptableObject
    {
        [SerializeField]
        PresentationFlow _flow = new PresentationFlow();
        public override IFlow Flow
        {
            get
            {
                return _flow;
            }
        }
    }
}
