/*
 * Labels one card location. It shows a name localized from the location type, a card count, an
 * icon, and a content object that can be shown, hidden or used as the scroll area. SwapContents
 * trades type, icon sprite, count text, content and scroll rect with another view, so two panels
 * can exchange roles. Each panel keeps its own name text, re-localized from the swapped type.
 */
using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using Lorrorio.Tween;
using Solmevio.Utils;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace PRIDEREN.View
{
public class UGUILocationView : AutoReferenceMonoBehaviour
{
	[SerializeField] protected LocationType m_eLocation;
	[SerializeField] protected Image m_imageIcon;
	[SerializeField] protected TextMeshProUGUI m_textCount;
	[SerializeField] protected TextMeshProUGUI m_textName;
    [SerializeField][IgnoreAutoReference]
	protected GameObject m_pContent;
	[SerializeField][IgnoreAutoReference]
	protected RectTransform m_tScrollRect;

    #region MonoBehaviour methods
	protected void Start()
	{
		UpdateText();
	}
	#endregion

    #region Public methods
	public bool IsContentVisible()
	{
		// This uses activeInHierarchy, so it returns false when a parent is inactive even if the
		// content itself is active. Unlike SetContentVisible, it assumes m_pContent is set.
		return m_pContent.gameObject.activeInHierarchy;
	}

	public void SetContentVisible(bool bVisible)
	{
		if (m_pContent != null)
		{
			m_pContent.SetActive(bVisible);
		}
	}

	public bool IsLocationType(LocationType eType)
	{
		return (eType == m_eLocation);
	}

	public LocationType GetLocationType()
	{
		return m_eLocation;
	}

	public void SetCardCount(int iCount)
	{
		if (m_textCount != null)
		{
			// Formatting with {0} gives the integer's plain text, so 12 becomes "12".
			m_textCount.text = string.Format("{0}", iCount);
		}
	}

	public RectTransform GetScrollRect()
	{
		// Prefers the assigned scroll rect, then the content's transform cast to RectTransform,
		// which is null if it isn't one. Otherwise it returns null.
		if (m_tScrollRect != null)
		{
			return m_tScrollRect;
		}
		else if (m_pContent != null)
		{
			return m_pContent.transform as RectTransform;
		}
		
		return null;
	}

	public void SwapContents(UGUILocationView pOther)
	{
		OktGeneralUtility.Swap<LocationType>(ref m_eLocation, ref pOther.m_eLocation);
		// Both names are refreshed right after the type swap because they come from m_eLocation.
		pOther.UpdateText();
		UpdateText();

		// Sprites and counts swap only when both views have the component; otherwise each view
		// keeps its own.
		if (m_imageIcon != null && pOther.m_imageIcon != null)
		{
            Sprite pTemp = m_imageIcon.sprite;
			m_imageIcon.sprite = pOther.m_imageIcon.sprite;
			pOther.m_imageIcon.sprite = pTemp;
		}

		if (m_textCount != null && pOther.m_textCount != null)
		{
			string sTemp = m_textCount.text;
			m_textCount.text = pOther.m_textCount.text;
			pOther.m_textCount.text = sTemp;
		}

		// The references themselves are swapped, so afterwards each view controls the other's
		// former content and scroll objects.
		OktGeneralUtility.Swap<GameObject>(ref m_pContent, ref pOther.m_pContent);
		OktGeneralUtility.Swap<RectTransform>(ref m_tScrollRect, ref pOther.m_tScrollRect);
	}

	public void UpdateText()
	{
		if (m_textName != null)
        {
            // The key is "GameScene_Player_" followed by the enum value's name. The localized
            // result is upper-cased.
            string sText = string.Format("GameScene_Player_{0}", m_eLocation);
            m_textName.text = Lorrorio.Localization.Localization.GetString(sText).ToUpper();
        }
	}
	#endregion
}
}
