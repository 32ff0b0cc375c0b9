/*
 * Turns hover and drop notifications from UIHoldAndDrag items into UnityEvents and tween groups:
 * enter, hover, drop and exit. There is no explicit leave call. OnItemHover sets _isHovering on
 * each frame an item is over the zone, and LateUpdate clears it. A frame with no hover call
 * therefore fires the exit event and tween. The _enteredPlayed and _exitPlayed flags make enter
 * and exit fire once per hover spell.
 */
using UnityEngine;
using UnityEngine.Events;
using Lorrorio.Tween;

namespace Lorrorio.UI
{
	public class OnItemDropEvent : UnityEvent<GameObject> { }
	public class OnItemHoverEvent : UnityEvent<GameObject> { }
	public class OnItemHoverEnterEvent : UnityEvent<GameObject> { }
	public class OnItemHoverExitEvent : UnityEvent { }

	public class UIDropZone : MonoBehaviour
	{
		/// <summary>
		/// When set, an item whose saved parent is null or lies under this zone is ignored, so the
		/// zone's own children don't trigger it.
		/// </summary>
		[SerializeField]
		private bool _ignoreChild;
		public UnityEvent<GameObject>	OnItemDropEvent = new OnItemDropEvent();
		public UnityEvent<GameObject>	OnItemHoverEvent = new OnItemHoverEvent();
		public UnityEvent<GameObject>	OnItemHoverEnterEvent = new OnItemHoverEnterEvent();
		public UnityEvent				OnItemHoverExitEvent = new OnItemHoverExitEvent();

		[ShowName]
		public TweenGroup	OnItemHoverEnterTween;
		[ShowName]
		public TweenGroup	OnItemHoverExitTween;
		[ShowName]
		public TweenGroup	OnItemHoverTween;
		[ShowName]
		public TweenGroup	OnItemDropTween;

		private bool _isHovering;
		private bool _exitPlayed;
		private bool _enteredPlayed;

		private void Awake()
		{
			// Starting with exit marked as played keeps LateUpdate from firing an exit before any
			// hover.
			_exitPlayed = true;
		}

		public void OnItemHover(UIHoldAndDrag item)
		{
			if (item != null) 
			{
				if (_ignoreChild)
				{
					if (item.SaveParent == null || item.SaveParent.IsChildOf(transform))
					{
						return;
					}
				}
				_isHovering = true;
				_exitPlayed = false;
				if (!_enteredPlayed) 
				{
					_enteredPlayed = true;
					if (OnItemHoverEnterEvent != null) 
					{
						OnItemHoverEnterEvent.Invoke(item.gameObject);
					}
					if (OnItemHoverEnterTween != null && !OnItemHoverEnterTween.IsPlaying) 
					{
						OnItemHoverEnterTween.PlayGroup();
					}
				} else {
					if (OnItemHoverEvent != null) {
						OnItemHoverEvent.Invoke(item.gameObject);
					}
					// The hover tween waits until any enter tween has finished, and it isn't
					// restarted while it is still playing.
					if ((OnItemHoverEnterTween == null || !OnItemHoverEnterTween.IsPlaying) &&
						(OnItemHoverTween != null && !OnItemHoverTween.IsPlaying)) 
					{
						OnItemHoverTween.PlayGroup();
					}
				}
			}
		}

		public void OnItemDrop(UIHoldAndDrag item)
		{
			// Drop fires whatever _ignoreChild says, since only OnItemHover checks that flag.
			if (OnItemDropEvent != null) {
				OnItemDropEvent.Invoke(item.gameObject);
			}
			if (OnItemDropTween != null && !OnItemDropTween.IsPlaying) 
			{
				OnItemDropTween.PlayGroup();
			}
		}

		private void	LateUpdate()
		{
			if (!_isHovering && !_exitPlayed) 
			{
				_enteredPlayed = false;
				_exitPlayed = true;
				if (OnItemHoverExitEvent != null) 
				{
					OnItemHoverExitEvent.Invoke();
				}
				if (OnItemHoverExitTween != null && !OnItemHoverExitTween.IsPlaying) 
				{
					OnItemHoverExitTween.PlayGroup();
				}
			}
			// Cleared every frame. A hover call during the next frame's Update sets it again
			// before this runs.
			_isHovering = false;
		}
	}
}
