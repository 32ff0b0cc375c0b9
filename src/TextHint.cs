/*
 * Turns clicks on links in a TextMeshPro text into a floating hint popup. OnClickUrl chooses the
 * text: IDs ending in "_desc" are matched against card descriptions in the user's collection, then
 * unobtainable cards, then plain localization, while other IDs are localized directly. The static
 * GetStringForCard builds a multi-line card summary from card, stats, mana and evergreen data.
 * OpenHintPopup instantiates the prefab only while no popup exists, then parents, positions and
 * sets it up. TextHintPopup chooses its side and destroys itself on any touch or left mouse press,
 * after which _hint compares equal to null and the next click can open a new popup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using PRIDEREN.Model;
using UnityEngine.UI;
using PRIDEREN.Data;
using Solmevio.Utils;
using Lorrorio.Core.Extensions;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class TextHint : BaseTextLink
{
    [SerializeField]
    private GameObject _hintPrefab;

    /// <summary>
    /// Parent for the popup; when null, the popup is placed under this object's parent.
    /// </summary>
    public Transform m_bOverrideParent;
    /// <summary>
    /// When set, the popup ignores layout groups, takes this text's layer, and its canvas has
    /// overrideSorting switched off.
    /// </summary>
    public bool m_bIgnoreLayout;
    /// <summary>
    /// When set, the popup's child canvas is destroyed through a scheduled callback.
    /// </summary>
    public bool m_bRemoveCanvas;
    /// <summary>
    /// When set, the popup's side is chosen from the world x instead of the local x after
    /// parenting.
    /// </summary>
    public bool m_bUseGlobalPosition;

    private GameObject _hint;
    private Canvas m_pCanvas;

    protected void Update()
    {
        // Applied on every frame, not once, for as long as the popup exists with a found canvas.
        if (m_bIgnoreLayout && _hint != null && m_pCanvas != null)
        {
            m_pCanvas.overrideSorting = false;
        }
    }

    public override void OnClickUrl(string sLinkID, PointerEventData eventData, Rect hitRect)
    {
        string description;
        // A "_desc" suffix marks the ID as a card description key, not a plain localization key.
        if (sLinkID.EndsWith("_desc"))
        {
            CollectionCard pCard = ApplicationContextProxy.UserProfile.Collection.GetCardByDescription(sLinkID);
            if (pCard == null)
            {
                pCard = ApplicationContextProxy.UserProfile.Collection.GetUnobtainableCardByDescription(sLinkID);
            }
            if (pCard != null)
            {
                description = GetStringForCard(pCard);
            }
            else
            {
                description = Lorrorio.Localization.Localization.GetString(sLinkID);
                // The popup still opens, showing the localized ID text, but the missing card is
                // logged.
                Debug.LogError("Card with description not found: " + sLinkID);
            }
        }
        else
        {
            description = Lorrorio.Localization.Localization.GetString(sLinkID);
        }
        Vector3 pPos;
        // The click's screen point becomes a world point on this text's rectangle; only its x and
        // z are kept, because y is replaced next.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(GetTextMesh().rectTransform, eventData.position, eventData.pressEventCamera, out pPos);
        // Places the popup above the link, e.g. yMax 100 and height 30 give y = 100 + 6 = 106.
        pPos.y = hitRect.yMax + hitRect.height * 0.2f;
        OpenHintPopup(description, pPos);
    }

    private string GetStringForCard(CollectionCard pCard)
    {
        StatsData pStatsData = pCard.Entity.GetComponent<StatsData>();
        return GetStringForCard(pCard.Data, pStatsData, pCard.ManaData, pCard.EvergreenData);
    }
    
    public static string GetStringForCard(CardData pCardData, StatsData pStatsData, ManaData pManaData,
        EvergreenData pEvergreenData)
    {
        // Title, then mana colors in brackets; a line with the fullscreen title, stats and
        // evergreen titles; then the description. Because the evergreen part starts with its own
        // newline when non-empty, it ends up on a separate line.
        string pString = "{0} ({1})\n{2} {3}{4}\n{5}";

        string pTitle = DescriptionGenerator.GetTitleLocalized(pCardData);
        string pManaString;
        string pFullscreenTitle = DescriptionGenerator.GetFullscreenTitleLocalized(pCardData);
        string pStatsString;
        string pEvergreenString;
        string pFullDescription;
        var pTextData = DescriptionGenerator.GetDescriptionLocalizedAdvanced(pCardData);
        // With several text parts, each is turned into a labelled line; with one, its text is used
        // as is.
        if (pTextData.Length > 1)
        {
            List<string> pDescription = new List<string>();
            for (int i = 0; i < pTextData.Length; i++)
            {
                var textData = pTextData[i];
                switch (textData.GetTextType())
                {
                    case DescriptionGenerator.TextType.Saga:
                        {
                            // Saga parts are prefixed with their saga values as Roman numerals,
                            // joined by commas.
                            string pId = DescriptionGenerator.DecimalArrayToRomanNumber(",", textData.GetSagaValue());
                            pDescription.Add(string.Format("{0} - {1}", pId, textData.GetText()));

                        }
                        break;
                    
                    case DescriptionGenerator.TextType.AbilityPassive:
                    case DescriptionGenerator.TextType.AbilityNeutral:
                    case DescriptionGenerator.TextType.AbilityMinus:
                    case DescriptionGenerator.TextType.AbilityPlus:
                        {
                            // The shield change is read per part index i, defaulting to 0 when
                            // absent.
                            int pModifyShield = pCardData.GetPreProcessedDataInt("VanguardShieldModify"+i,0);
                            string pShieldModifyString;
                            if (pModifyShield == 0)
                            {
                                // A zero change is shown as the localized passive label rather
                                // than a number.
                                pShieldModifyString = Lorrorio.Localization.Localization.GetString("Card_General_Passive_Ability");
                            }
                            else
                            {
                                // Signed format: 2 gives "+2" and -3 gives "-3".
                                pShieldModifyString = pModifyShield.ToString("+#;-#");
                            }
                            pDescription.Add(string.Format("{0}: {1}", pShieldModifyString, textData.GetText()));
                        }
                        break;
                }
            }

            pFullDescription = string.Join("\n", pDescription.ToArray());
            //== advanced description
        }
        else
        {
            //==normal description
            pFullDescription = pTextData[0].GetText();
        }

        // Creatures show power/toughness, e.g. (3/2); supports show shield or the indestructible
        // title; other types get no stats.
        if (pCardData.Types.Contains(CardType.Creature))
        {
            pStatsString = string.Format("({0}/{1})", pStatsData.Power, pStatsData.Toughness);
        }
        else if (pCardData.Types.Contains(CardType.Support))
        {
            string pShieldString = string.Empty;
            bool pIndestructible = pEvergreenData.Types.Contains(EvergreenType.CantBeDestroyed);
            if (pIndestructible)
            {
                pShieldString = Lorrorio.Localization.Localization.GetString("CardAbilities_Indestructible_Title");
            }
            else
            {
                pShieldString = pStatsData.Shield.ToString();
            }
            pStatsString = string.Format("({0})", pShieldString);
        }
        else
        {
            pStatsString = string.Empty;
        }

        List<ManaColor> pManaColors = ManaUtilities.GetCardManaColors(pManaData);
        if (pManaColors.Count == 0)
        {
            // A card without mana colors is shown as Colorless, so the mana part is never empty.
            pManaColors.Add(ManaColor.Colorless);
        }

        string[] pManaStringArray = new string[pManaColors.Count];
        for (int i = 0; i < pManaStringArray.Length; i++)
        {
            // One localization key per color, e.g. Card_Color_Colorless.
            string pKey = string.Format("Card_Color_{0}", pManaColors[i]);
            pManaStringArray[i] = Lorrorio.Localization.Localization.GetString(pKey);
        }

        pManaString = string.Join(",", pManaStringArray);

        List<EvergreenType> pEvergreenTypes = pEvergreenData.Types;
        if (pEvergreenTypes.Count == 0)
        {
            pEvergreenString = string.Empty;
        }
        else
        {
            List<string> pEvergreenStringList = new List<string>();
            for (int i = 0; i < pEvergreenTypes.Count; i++)
            {
                string pKey = string.Format("CardAbilities_{0}_Title", pEvergreenTypes[i]);
                string pValue = Lorrorio.Localization.Localization.GetString(pKey);
                // A result equal to its key is treated as having no translation, and that
                // evergreen type is left out.
                if (!string.Equals(pKey, pValue))
                {
                    pEvergreenStringList.Add(pValue);
                }
            }

            if (pEvergreenStringList.Count > 0)
            {
                pEvergreenString = "\n" + string.Join(", ", pEvergreenStringList.ToArray());
            }
            else
            {
                pEvergreenString = string.Empty;
            }
        }

        string sText = string.Format(pString, pTitle, pManaString, pFullscreenTitle, pStatsString, pEvergreenString,
            pFullDescription);
        return sText;
    }

    private void OpenHintPopup(string sText, Vector3 pos)
    {
        // While a popup exists, further link clicks open nothing.
        if (_hint == null)
        {
            _hint = Instantiate(_hintPrefab);

	        if(m_bIgnoreLayout)
	        {
                LayoutElement _layoutElement = _hint.AddComponent<LayoutElement>();
                _layoutElement.ignoreLayout = true;

				_hint.SetLayerRecursively(GetTextMesh().gameObject.layer);

				m_pCanvas = _hint.GetComponentInChildren<Canvas>();
			}

	        if (m_bRemoveCanvas)
	        {
		        Canvas pCanvas = _hint.GetComponentInChildren<Canvas>();

		        // The canvas removal is handed to Scheduler.Execute instead of being destroyed
		        // immediately.
		        Scheduler.Execute(
		        () =>
				{
					Destroy(pCanvas);
				},null);
	        }
            if (m_bOverrideParent == null)
            {
                // Parenting happens before the world position is set, so pos is kept in world
                // space regardless of the parent.
                _hint.transform.SetParent(transform.parent, false);
            }
            else
            {
                _hint.transform.SetParent(m_bOverrideParent, false);
            }
            _hint.transform.position = pos;
            bool right;
            if (m_bUseGlobalPosition)
            {
                // The side follows the sign of x: a positive x counts as the right side.
                right = (pos.x > 0);
            }
            else
            {
                right = (_hint.transform.localPosition.x > 0);
            }
            _hint.GetComponent<TextHintPopup>().Setup(right, sText);
        }
    }
}

public class TextHintPopup : MonoBehaviour
{

    [SerializeField]
    private TextMeshProUGUI _description;
    [SerializeField]
    private GameObject _rightCorner;
    [SerializeField]
    private GameObject _leftCorner;

    /// <summary>
    /// Shows the text and anchors the popup at its bottom-right corner when on the right,
    /// bottom-left otherwise, so it extends away from the edge; only the matching corner graphic is
    /// active.
    /// </summary>
    public void Setup(bool isRight, string description)
    {
        _description.text = description;
        RectTransform pTransform = transform as RectTransform;
        if (isRight)
        {
            pTransform.pivot = new Vector2(1, 0);
        }
        else
        {
            pTransform.pivot = new Vector2(0, 0);
        }
        _rightCorner.SetActive(isRight);
        _leftCorner.SetActive(!isRight);
    }

    private void Update()
    {
        // Any touch or held left mouse button closes the popup.
        if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            Destroy(this.gameObject);
        }
    }

}
