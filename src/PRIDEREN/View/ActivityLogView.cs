using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIDEREN.View
{
	/// <summary>
	/// The activity feed: the controller puts its widgets under WidgetList, inside the view's
	/// ScrollRect; drags on nested lists are forwarded to it.
	/// </summary>
	public class ActivityLogView : MonoBehaviour, IEndDragHandler
	{
		[SerializeField] private RectTransform _widgetList;

		public RectTransform WidgetList { get { return _widgetList; } }

		/// <summary>
		/// The ScrollRect ends the drag itself; the feed has nothing more to do.
		/// </summary>
		public void OnEndDrag(PointerEventData eventData)
		{
		}
	}
}
