/*
 * Sizes a spacer through a LayoutElement's minimum height or width. The size is set directly while
 * dragging, then shrunk back to zero either frame by frame with LerpBackToZero or as a tween from
 * OnDragEnd. Height takes priority: width shrinks only once the minimum height is already zero.
 * Awake must run before any other call, and Init must run before LerpBackToZero or OnDragEnd,
 * because both read the TweenGroup.
 */
using Lorrorio.Core.Extensions;
using Lorrorio.Tween;
using UnityEngine;
using UnityEngine.UI;

namespace Lorrorio.UI
{
	public class UIListDynamicSeparator : MonoBehaviour
	{
		private TweenGroup _tween;
		private LayoutElement _layout;

		private float _lagTimer;

		public float CurrentHeight { get { return _layout.minHeight; } }

		void Awake()
		{
			_layout = gameObject.GetOrAddComponent<LayoutElement>();
		}

		public void Init(TweenGroup group)
		{
			_tween = gameObject.GetOrAddComponent<TweenGroup>();
			if (group != null)
			{
				_tween.CopyGroupValue(group);
			}
		}

		public void SetHeight(float height)
		{
			_lagTimer = 0;
			_layout.minHeight = height;
		}
		public void SetWidth(float width)
		{
			_lagTimer = 0;
			_layout.minWidth = width;
		}

		public void LerpBackToZero()
		{
			if (_layout.minHeight > 0f)
			{
				_layout.minHeight = Mathf.Lerp(_layout.minHeight, 0, _lagTimer);
				// The lerp factor grows by deltaTime times the tween duration on each call. With a
				// duration of 2 at 60 fps it adds about 0.033 per frame and reaches 1, fully zero,
				// after about 30 calls.
				_lagTimer += Time.deltaTime * _tween.Duration;
			}
			else if (_layout.minWidth > 0f)
			{
				_layout.minWidth = Mathf.Lerp(_layout.minWidth, 0, _lagTimer);
				_lagTimer += Time.deltaTime * _tween.Duration;
			}
			else
			{
				_lagTimer = 0f;
			}
		}

		public void OnDragEnd()
		{
			// Skipped while a tween runs, so a repeated drag end does not restart it. SetHeight or
			// SetWidth is handed over as the setter the tween drives.
			if (_tween.IsPlaying == false)
			{
				if (_layout.minHeight > 0f)
				{
					_tween.PlayGroup<float>(SetHeight, _layout.minHeight, 0f);
				}
				else if (_layout.minWidth > 0f)
				{
					_tween.PlayGroup<float>(SetWidth, _layout.minWidth, 0f);
				}
			}
		}
	}
}
