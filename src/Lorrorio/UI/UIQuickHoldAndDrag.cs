/*
 * Makes a UIHoldAndDrag start dragging at once. The press is forwarded to it, and a coroutine sets
 * its delay and start offset to zero while it is holding. The saved values are restored once
 * holding ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

namespace Lorrorio.UI
{
	public class UIQuickHoldAndDrag : UIBehaviour, IPointerDownHandler
	{
		[SerializeField]
		protected UIHoldAndDrag m_pHoldAndDrag;

		/// <summary>
		/// Reset runs in the editor when the component is added or reset, and fills the reference
		/// from the same object.
		/// </summary>
		void Reset ()
		{
			m_pHoldAndDrag = GetComponent<UIHoldAndDrag> ();
		}

		public void OnPointerDown (PointerEventData eventData)
		{
			if (m_pHoldAndDrag != null) {
				m_pHoldAndDrag.OnPointerDown (eventData);
				StartCoroutine (SetupQuickDrag ());
			}
		}

		protected IEnumerator SetupQuickDrag ()
		{
			float fOriginalDelay = m_pHoldAndDrag.DelayBeforeDrag;
			Vector3 fOriginalDragOffset = m_pHoldAndDrag.StartDragOffset;
			m_pHoldAndDrag.DelayBeforeDrag = 0;
			m_pHoldAndDrag.StartDragOffset = Vector3.zero;

			// IsHolding turns false in Drop or when CanDrag is cleared.
			while (m_pHoldAndDrag != null && m_pHoldAndDrag.IsHolding ()) {
				yield return null;
			}

			if (m_pHoldAndDrag != null) {
				m_pHoldAndDrag.DelayBeforeDrag = fOriginalDelay;
				m_pHoldAndDrag.StartDragOffset = fOriginalDragOffset;
			}
		}
	}
}
