/*
 * Presents a planeswalker inside an event: its game-scene art, mana color icons, overlays for the
 * disabled and leading states, and a click hook on the portrait. Each setter checks its own
 * reference and does nothing when it is unassigned, so a prefab may leave any of them out.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using Solmevio.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	public class EventPlaneswalkerView : AutoReferenceMonoBehaviour
	{
		[Header("EventPlaneswalkerView")]
		[SerializeField]
		protected RawImage m_imagePlaneswalker;

		[SerializeField]
		protected Transform m_tManaColors;

		[SerializeField]
		protected GameObject m_pManaPrefab;

		[SerializeField]
		protected GameObject m_pContentDisabled;

		[SerializeField]
		protected GameObject m_pContentLeading;

		[SerializeField]
		protected RectTransform m_tDisabledMask;

		/// <summary>
		/// A null planeswalker changes nothing and leaves the earlier art and mana in place.
		/// </summary>
		public void SetPlaneswalker(Planeswalker pPlaneswalker)
		{
			if (pPlaneswalker != null)
			{
				if (m_imagePlaneswalker != null)
				{
					SeriesType series = pPlaneswalker.Data.Series;
					string artGameScene = pPlaneswalker.ArtGameScene;
					ArtManager.RequestRawImageSprite(artGameScene, m_imagePlaneswalker, ArtManager.GetPlaneswalkerArtPath(series, artGameScene), Color.white, Color.white);
				}
				if (m_tManaColors != null)
				{
					UGUIPlaneswalkerView.InstantiateMana(pPlaneswalker.Data.Mana, m_tManaColors, m_pManaPrefab);
				}
			}
		}

		public void SetEnabled(bool bEnabled)
		{
			if (m_pContentDisabled != null)
			{
				m_pContentDisabled.SetActive(!bEnabled);
			}
		}

		public void SetWinning(bool bEnabled)
		{
			if (m_pContentLeading != null)
			{
				m_pContentLeading.SetActive(bEnabled);
			}
		}

		/// <summary>
		/// Clears every listener on the portrait's Button before adding the new action, so only the
		/// latest action runs.
		/// </summary>
		public void SetOnClick(UnityEngine.Events.UnityAction pAction)
		{
			if (m_imagePlaneswalker != null)
			{
				Button component = m_imagePlaneswalker.GetComponent<Button>();
				if (component != null)
				{
					component.onClick.RemoveAllListeners();
					component.onClick.AddListener(pAction);
				}
			}
		}

		/// <summary>
		/// fValue is taken as the covered fraction, and the mask's height offset becomes minus the
		/// uncovered part of its parent's height. For example, fValue 0.25 with a parent 200 high
		/// gives 0.75 * 200 = 150, so sizeDelta.y becomes -150.
		/// </summary>
		public void SetDisabledProgress(float fValue)
		{
			if (!(m_tDisabledMask != null))
			{
				return;
			}
			fValue = 1f - fValue;
			RectTransform rectTransform = m_tDisabledMask.parent as RectTransform;
			float parentHeight = rectTransform.GetHeight();
			float uncoveredHeight = fValue * parentHeight;
			Vector2 sizeDelta = m_tDisabledMask.sizeDelta;
			sizeDelta.y = -uncoveredHeight;
			m_tDisabledMask.sizeDelta = sizeDelta;
		}
	}
}
