/*
 * Shows one series' planes in the selection list, one item per plane. Show activates the content,
 * fills the list with the planes and wires each item's button. The setter of EventDispatcher hands
 * the same dispatcher to the series view. Button handlers call the dispatcher when clicked, so it
 * must be set before any plane is clicked.
 */
using System.Collections.Generic;
using Lorrorio.Tween;
using Lorrorio.UI;
using PRIDEREN.Data;
using PRIDEREN.Events;
using UnityEngine;
using UnityEngine.UI;
using Plane = PRIDEREN.Model.Plane;

namespace PRIDEREN.View
{
	/// <summary>
	/// The story mode's planes of one series, one item a plane in the selection list; an unlocked
	/// plane's button selects it. The series nodes sit beside the list.
	/// </summary>
	public class UGUIPlaneSelectionView : MonoBehaviour
	{
		[SerializeField] private GameObject _content;
		[SerializeField] private UISelectionList _selectionList;
		[SerializeField] private UGUISeriesSelectionView _seriesView;
		[SerializeField] private Button _backButton;
		[SerializeField, ShowName] private TweenGroup _onSeriesChange;
		[SerializeField, ShowName] private TweenGroup _showTween;

		private IPlaneEventDispatcher _eventDispatcher;
		private readonly List<UGUIPlaneSelectionItemView> _items = new List<UGUIPlaneSelectionItemView>();

		public IPlaneEventDispatcher EventDispatcher
		{
			get { return _eventDispatcher; }
			set
			{
				_eventDispatcher = value;
				_seriesView.EventDispatcher = value;
			}
		}

		public UISelectionList SelectionList { get { return _selectionList; } }
		public UGUISeriesSelectionView SeriesView { get { return _seriesView; } }
		public TweenGroup OnSeriesChange { get { return _onSeriesChange; } }

		/// <summary>
		/// The item views come back in the planes' order.
		/// </summary>
		public List<UGUIPlaneSelectionItemView> Show(List<Plane> planes, bool playTween)
		{
			_content.SetActive(true);
			_selectionList.Replace(planes);

			_items.Clear();
			// Items are paired with planes by position, so the list is expected to hold one item
			// per plane, in the planes' order.
			List<UISelectionListItem> items = _selectionList.GetItems();
			for (int i = 0; i < items.Count; i++)
			{
				UGUIPlaneSelectionItemView view = items[i].GetComponent<UGUIPlaneSelectionItemView>();
				Plane plane = planes[i];
				// Item views can be reused across calls, so the old handler is removed; otherwise
				// a click would also raise the previous plane.
				view.Button.onClick.RemoveAllListeners();
				view.Button.onClick.AddListener(() =>
				{
					// Unlocked is read at click time, so a plane unlocked after Show becomes
					// selectable without another Show.
					if (plane.Unlocked)
						_eventDispatcher.OnSelectPlaneEvent.Invoke(plane);
				});
				_items.Add(view);
			}

			// The tween runs as a coroutine that is not awaited, so Show returns before it ends.
			if (playTween && _showTween != null)
				StartCoroutine(_showTween.PlayAndWait());

			// A copy is returned, so a caller changing it leaves _items, used by
			// SetButtonsInteractable, untouched.
			return new List<UGUIPlaneSelectionItemView>(_items);
		}

		public void Hide()
		{
			_content.SetActive(false);
		}

		/// <summary>
		/// A reset puts the list back to its start.
		/// </summary>
		public void SetSeries(SeriesType series, bool resetDragSensitivity)
		{
			_seriesView.SetSeries(series);
			if (resetDragSensitivity)
			{
				// Moving the root's anchoredPosition back to zero scrolls the list to its start; a
				// root without a RectTransform is left as it is.
				RectTransform root = _selectionList.ListRoot.GetComponent<RectTransform>();
				if (root != null)
					root.anchoredPosition = Vector2.zero;
			}
		}

		public void ShowBackButton(bool show)
		{
			_backButton.gameObject.SetActive(show);
		}

		public void SetButtonsInteractable(bool interactable)
		{
			// Only the items from the latest Show are affected.
			for (int i = 0; i < _items.Count; i++)
				_items[i].Button.interactable = interactable;
		}
	}
}
