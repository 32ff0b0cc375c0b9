/*
 * Holds a node root transform, a blocker object and four inspector-tuned numbers for a fighting
 * node list, all exposed read-only with no logic of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FightingNodesListView : MonoBehaviour
{
	[SerializeField] Transform _nodeRoot = null;
	[SerializeField] GameObject _blocker = null;
	/// <summary>
	/// The defaults of 1 are only initial inspector values; the properties return whatever the
	/// inspector sets, unchanged.
	/// </summary>
	[SerializeField] float _radiusFactor = 1;
	[SerializeField] float _centerNodeRadiusOffset = 1;
	[SerializeField] float _angleOffset = 1;
	[SerializeField] float _centerNodeScale = 1;

	public GameObject Blocker { get { return _blocker; } }
	public float RadiusFactor { get { return _radiusFactor; } }
	public float AngleOffset { get { return _angleOffset; } }
	public float CenterNodeRadiusOffset { get { return  _centerNodeRadiusOffset; } }
	public float CenterNodeScale { get { return _centerNodeScale; } }
	public Transform NodeRoot { get { return _nodeRoot; } }

}
