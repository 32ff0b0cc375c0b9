/*
 * A drag receiver that overrides begin, drag and end with empty bodies, so drag events reaching it
 * do nothing here.
 */
using UnityEngine;

namespace PRIDEREN.View
{
	public class UGUIMiniCardDragReceiver : DragReceiver
	{
		[SerializeField]
		private UGUIMiniCardHandView _handView;

		public override void OnBeginDrag(object eventDataObject) { }
		public override void OnDrag(object eventDataObject) { }
		public override void OnEndDrag(object eventDataObject) { }
	}
}
