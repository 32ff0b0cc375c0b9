/*
 * Shows one phase of an event as past, current or future: past and current show the background and
 * future hides it, while only current draws the content fully opaque and the others at half alpha.
 */
using Solmevio.Utils;
using UnityEngine;

namespace PRIDEREN.View
{
	public class EventPhaseView : AutoReferenceMonoBehaviour
	{
		public enum Phase
		{
			Past,
			Current,
			Future
		}

		[Header("EventPhaseView")]
		[SerializeField]
		protected GameObject m_pBackground;

		[SerializeField]
		protected CanvasGroup m_pContent;

		public void SetPhase(Phase ePhase)
		{
			bool active = false;
			bool isCurrent = false;
			switch (ePhase)
			{
			case Phase.Past:
				active = true;
				isCurrent = false;
				break;
			case Phase.Current:
				active = true;
				isCurrent = true;
				break;
			case Phase.Future:
				active = false;
				isCurrent = false;
				break;
			}
			// Both references are optional; a missing one is skipped.
			if (m_pBackground != null)
			{
				m_pBackground.SetActive(active);
			}
			if (m_pContent != null)
			{
				if (isCurrent)
				{
					m_pContent.alpha = 1f;
				}
				else
				{
					m_pContent.alpha = 0.5f;
				}
			}
		}
	}
}
