/*
 * Each node kind has its own concrete-typed list, which lets Unity's serializer keep each node's
 * own fields. _nodesLists gathers these lists in a fixed order for the base Flow. A new node kind
 * needs both its list field and an entry in _nodesLists, or it is left out of StatefulNodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Lorrorio.Unity.Flow
{
    /// <summary>
    /// A flow made of the framework's own node kinds, one serialized list a kind; the first start
    /// node begins a pass.
    /// </summary>
    [Serializable]
    public class DefaultFlow : Flow
    {
        /// <summary>
        /// The lists start empty, so a new flow has no nodes and a null StartNode.
        /// </summary>
        [UnityEngine.SerializeField]
        List<StartNode> _startNode = new List<StartNode>();
        [UnityEngine.SerializeField]
        List<MethodNode> _methodNode = new List<MethodNode>();
        [UnityEngine.SerializeField]
        List<PropertyNode> _propertyNode = new List<PropertyNode>();
        [UnityEngine.SerializeField]
        List<CastNode> _castNode = new List<CastNode>();
        [UnityEngine.SerializeField]
        List<ConstBoolNode> _constBoolNode = new List<ConstBoolNode>();
        [UnityEngine.SerializeField]
        List<ConstStringNode> _constStringNode = new List<ConstStringNode>();
        [UnityEngine.SerializeField]
        List<BinaryConditionNode> _binaryConditionNode = new List<BinaryConditionNode>();
        [UnityEngine.SerializeField]
        List<RestartNode> _restartNode = new List<RestartNode>();
        [UnityEngine.SerializeField]
        List<SubFlowNode> _subFlowNode = new List<SubFlowNode>();
        [UnityEngine.SerializeField]
        List<WaitCoroutineNode> _waitCoroutineNode = new List<WaitCoroutineNode>();
        [UnityEngine.SerializeField]
        List<WaitFrameNode> _waitFrameNode = new List<WaitFrameNode>();

        protected override IList<IList> _nodesLists
        {
            get
            {
                // Builds a new list on each get, holding the field lists themselves rather than
                // copies.
                return new List<IList>
                {
                    _startNode, _methodNode, _propertyNode, _castNode, _constBoolNode, _constStringNode,
                    _binaryConditionNode, _restartNode, _subFlowNode, _waitCoroutineNode, _waitFrameNode,
                };
            }
        }

        public override StartNode StartNode
        {
            // An empty _startNode list gives null rather than throwing.
            get { return _startNode.Count > 0 ? _startNode[0] : null; }
        }

        protected override IList<IStatefulNode> StatefulNodes
        {
            // Rebuilt on every access by scanning all the lists for nodes that implement
            // IStatefulNode.
            get { return _nodesLists.SelectMany(x => x.OfType<IStatefulNode>()).ToList(); }
        }
    }
}
