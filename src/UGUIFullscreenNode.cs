/*
 * Places one page of a swipeable horizontal strip by copying onto its own RectTransform the
 * anchors of one of seven reference slots, from extreme left to extreme right. An index from -2 to
 * 2 picks a slot (MoreLeft, Left, Center, Right, MoreRight). UpdateTweenTransform also aims the
 * swipe tween from the slot right of the page to the slot left of it. After a swipe,
 * RecalculateNodeIndex reads the anchors back to find the new slot. Landing on an extreme slot
 * wraps the page to the opposite end and raises RequiresNewContent so that the owner can refill
 * it.
 */
using System.Collections;

using Lorrorio.Core;
using Lorrorio.Tween;

using UnityEngine;
using UnityEngine.UI;

using Lorrorio.UI;
using Lorrorio.Core.Extensions;

public class UGUIFullscreenNode : MonoBehaviour
{
	/// <summary>
	/// Expected in -2..2. Any other value matches no case in UpdateTweenTransform, so the anchors
	/// and tween targets keep their previous values.
	/// </summary>
	[SerializeField]
	int _startingNodeIndex;

	[SerializeField]
	[ShowName]
	TweenGroup _swipeTween;

	[SerializeField]
	UIDragToControlTween _dragTween;

	[SerializeField]
	RectTransform _nodeExtremeLeft;
	[SerializeField]
	RectTransform _nodeMoreLeft;
	[SerializeField]
	RectTransform _nodeLeft;
	[SerializeField]
	RectTransform _nodeCenter;
	[SerializeField]
	RectTransform _nodeRight;
	[SerializeField]
	RectTransform _nodeMoreRight;
	[SerializeField]
	RectTransform _nodeExtremeRight;

	/// <summary>
	/// This is the scale at anchorMin.x 0; Update subtracts a quarter of |anchorMin.x| from it.
	/// </summary>
	[SerializeField]
	float _maxScale = 1.0f;

	RectTransform _thisTransform;
	/// <summary>
	/// Set when the page wraps through an extreme slot, and cleared by RevertNode and
	/// RemoveNodeContent.
	/// </summary>
	bool _requiresNewContent;

	int _currentNodeIndex;
	/// <summary>
	/// Makes Initialize set the starting index and cache the transform once, whether Awake or
	/// ResetNode reaches it first.
	/// </summary>
	bool _initialize;

	public bool RequiresNewContent
	{
		get
		{
			return _requiresNewContent;
		}
	}

	public int CurrentNodeIndex
	{
		get
		{
			return _currentNodeIndex;
		}
	}

	public void Awake()
	{
		Initialize();
	}

	void Initialize()
	{
		if(!_initialize)
		{
			_currentNodeIndex = _startingNodeIndex;

			_thisTransform = this.transform as RectTransform;

			_initialize = true;
		}
	}

	void OnEnable()
	{
		UpdateTweenTransform();
	}

	void Update()
	{
		// For example, with _maxScale 1, anchorMin.x 0.8 gives a scale of 0.8 and -0.4 gives 0.9.
		// Because this runs every frame, the scale follows the drag.
		float newScale = _maxScale - Mathf.Abs((_thisTransform.anchorMin.x/4.0f));

		_thisTransform.localScale = new Vector3(newScale,newScale,1);
	}

	/// <summary>
	/// With a cached transform, this clears the content, takes the new index and snaps to its slot.
	/// Otherwise it initializes first, which sets the index from _startingNodeIndex.
	/// </summary>
	public void ResetNode(int index, Transform hideNode = null)
	{
		if (_thisTransform != null)
		{
			RemoveNodeContent(hideNode);
			_currentNodeIndex = index;
			UpdateTweenTransform();
		}
		else
		{
			RemoveNodeContent(hideNode);

			Initialize();
			UpdateTweenTransform();
		}
	}

	/// <summary>
	/// Drag input stays off while the swipe tween plays. RecalculateNodeIndex turns it back on
	/// through UpdateTweenTransform once the tween ends.
	/// </summary>
	public void RevertNode(float stopTime)
	{
		_requiresNewContent = false;
		_dragTween.enabled = false;
		CoroutineHelper.Instance.StartCoroutine(RevertTween(stopTime));
	}

	IEnumerator RevertTween(float stopTime)
	{
		yield return CoroutineHelper.Instance.StartCoroutine(_swipeTween.PlayAndWait(0.5f, stopTime, 5f));
		// This runs only after the tween coroutine has finished, so it reads the final anchors.
		RecalculateNodeIndex(); 
	}

	/// <summary>
	/// Each branch compares both anchor x values to a slot within a tolerance of 0.01. Extreme left
	/// wraps to index 2 and extreme right to -2, both flagging new content. If no slot matches, the
	/// index stays the same and the page snaps back to its old slot.
	/// </summary>
	public void RecalculateNodeIndex()
	{
		if(Approximately(_thisTransform.anchorMin.x, _nodeExtremeLeft.anchorMin.x) 
			&& Approximately(_thisTransform.anchorMax.x, _nodeExtremeLeft.anchorMax.x))
		{
			_currentNodeIndex = 2;
			_requiresNewContent = true;
		}
		else if(Approximately(_thisTransform.anchorMin.x, _nodeMoreLeft.anchorMin.x) 
			&& Approximately(_thisTransform.anchorMax.x, _nodeMoreLeft.anchorMax.x))
		{
			_currentNodeIndex = -2;
		}
		else if(Approximately(_thisTransform.anchorMin.x, _nodeLeft.anchorMin.x)
			&&  Approximately(_thisTransform.anchorMax.x, _nodeLeft.anchorMax.x))
		{
			_currentNodeIndex = -1;	
		}
		else if(Approximately(_thisTransform.anchorMin.x, _nodeCenter.anchorMin.x) 
			&& 	Approximately(_thisTransform.anchorMax.x, _nodeCenter.anchorMax.x))
		{
			_currentNodeIndex = 0;	
		}
		else if(Approximately(_thisTransform.anchorMin.x, _nodeRight.anchorMin.x) 
			&& 	Approximately(_thisTransform.anchorMax.x, _nodeRight.anchorMax.x))
		{
			_currentNodeIndex = 1;	
		}
		else if(Approximately(_thisTransform.anchorMin.x, _nodeMoreRight.anchorMin.x) 
			&& 	Approximately(_thisTransform.anchorMax.x, _nodeMoreRight.anchorMax.x))
		{
			_currentNodeIndex = 2;	
		}
		else if(Approximately(_thisTransform.anchorMin.x, _nodeExtremeRight.anchorMin.x) 
			&& 	Approximately(_thisTransform.anchorMax.x, _nodeExtremeRight.anchorMax.x))
		{
			_currentNodeIndex = -2;	
			_requiresNewContent = true;
		}
		UpdateTweenTransform();
	}

	bool Approximately(float a, float b)
	{
		return Mathf.Abs(a-b) < 0.01f;
	}

	void UpdateTweenTransform()
	{
		switch(_currentNodeIndex)
		{
		case -2:
			_thisTransform.anchorMin = new Vector2(_nodeMoreLeft.anchorMin.x,_nodeMoreLeft.anchorMin.y);
			_thisTransform.anchorMax = new Vector2(_nodeMoreLeft.anchorMax.x,_nodeMoreLeft.anchorMax.y);

			// Both tween parameters get the same targets: from the slot right of this one to the
			// slot left of it.
			_swipeTween.tweenParameter[0].startTarget = _nodeLeft;
			_swipeTween.tweenParameter[0].destinationTarget = _nodeExtremeLeft;

			_swipeTween.tweenParameter[1].startTarget = _nodeLeft;
			_swipeTween.tweenParameter[1].destinationTarget = _nodeExtremeLeft;
			break;
		case -1:
			_thisTransform.anchorMin = new Vector2(_nodeLeft.anchorMin.x,_nodeLeft.anchorMin.y);
			_thisTransform.anchorMax = new Vector2(_nodeLeft.anchorMax.x,_nodeLeft.anchorMax.y);

			_swipeTween.tweenParameter[0].startTarget = _nodeCenter;
			_swipeTween.tweenParameter[0].destinationTarget = _nodeMoreLeft;


			_swipeTween.tweenParameter[1].startTarget = _nodeCenter;
			_swipeTween.tweenParameter[1].destinationTarget = _nodeMoreLeft;

			break;
		case 0:
			_thisTransform.anchorMin = new Vector2(_nodeCenter.anchorMin.x,_nodeCenter.anchorMin.y);
			_thisTransform.anchorMax = new Vector2(_nodeCenter.anchorMax.x,_nodeCenter.anchorMax.y);
			
			_swipeTween.tweenParameter[0].startTarget = _nodeRight;			
			_swipeTween.tweenParameter[0].destinationTarget = _nodeLeft;

			_swipeTween.tweenParameter[1].startTarget = _nodeRight;
			_swipeTween.tweenParameter[1].destinationTarget = _nodeLeft;
			
			break;
		case 1:
			_thisTransform.anchorMin = new Vector2(_nodeRight.anchorMin.x,_nodeRight.anchorMin.y);
			_thisTransform.anchorMax = new Vector2(_nodeRight.anchorMax.x,_nodeRight.anchorMax.y);
			
			_swipeTween.tweenParameter[0].startTarget = _nodeMoreRight;
			_swipeTween.tweenParameter[0].destinationTarget = _nodeCenter;

			_swipeTween.tweenParameter[1].startTarget = _nodeMoreRight;
			_swipeTween.tweenParameter[1].destinationTarget = _nodeCenter;

			break;
		case 2:
			_thisTransform.anchorMin = new Vector2(_nodeMoreRight.anchorMin.x,_nodeMoreRight.anchorMin.y);
			_thisTransform.anchorMax = new Vector2(_nodeMoreRight.anchorMax.x,_nodeMoreRight.anchorMax.y);
			
			_swipeTween.tweenParameter[0].startTarget = _nodeExtremeRight;
			_swipeTween.tweenParameter[0].destinationTarget = _nodeRight;

			_swipeTween.tweenParameter[1].startTarget = _nodeExtremeRight;
			_swipeTween.tweenParameter[1].destinationTarget = _nodeRight;

			break;
		}

		// Resetting the tween time and enabling drag here leaves the page ready for a new drag
		// after every snap.
		_dragTween.ResetTweenTime();
		_dragTween.enabled = true;
	}
	
	public void RemoveNodeContent(Transform hideNode = null)
	{
		// Without a hide node, the children are destroyed immediately. With one, the direct
		// children are moved under hideNode with worldPositionStays false, so they are kept.
		if(hideNode == null)
		{
			gameObject.DestroyAllChildrenImmediate();
		}
		else
		{
			// The array also holds this transform and deeper descendants, which is why the parent
			// check is needed. Collecting it up front lets children be reparented during the loop.
			Transform[] allChildren = gameObject.transform.GetComponentsInChildren<Transform>(true);

			foreach(Transform child in allChildren)
			{
				if(child.parent == transform)
				{
					child.SetParent(hideNode, false);
				}
			}
		}

		_requiresNewContent = false;
		_dragTween.ResetTweenTime();
	}

	public UIDragToControlTween DragTween
	{
		get
		{
			return _dragTween;
		}
	}
}
