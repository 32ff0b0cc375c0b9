/*
 * Holds a list of text styles, one per format, and applies one of them to a label and image pair.
 * GetSettingsForFormat returns the entry whose FormatType matches. When none matches, it clones
 * the entry for the default format, retargets the clone and appends it. Apply shows an icon image
 * when the salvage database gives an icon name for the format. Otherwise it shows localized text
 * using the entry's font and four-corner color gradient.
 */
using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FontSettingFactory : MonoBehaviour
{
    /// <summary>
    /// This entry and the legacy one are hidden from the inspector. OnValidate uses them only to
    /// fill an empty list, legacy first and standard second.
    /// </summary>
    [SerializeField, HideInInspector]
    FontSetting    _standardFormatFont;

    [SerializeField, HideInInspector]
    FontSetting    _legacyFormatFont;

    [SerializeField]
    protected FormatType m_eDefaultFormat;

    [SerializeField]
    protected List<FontSetting> m_lFontSettings;

    [System.Serializable]
    public class FontSetting
    {
        [HideInInspector]
        public string name;
        public FormatType m_eFormatType;
        public TMP_FontAsset Font;

        /// <summary>
        /// Cached icon name. Null means it has not been looked up yet. An empty string caches a "no
        /// icon" result, so a miss is not queried again.
        /// </summary>
        private string      m_sIconName;

        string GetIconName()
        {
            if (m_sIconName == null)
            {
                m_sIconName = GetIconNameFromDb();
            }

            return m_sIconName;
        }

        /// <summary>
        /// Reads the texture name for this format from the mapping at the current salvage schedule
        /// index. Returns an empty string when the database, the mapping or the format entry is
        /// absent.
        /// </summary>
        string GetIconNameFromDb()
        { 
            string sName = string.Empty;
            ISalvageDatabase pDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<ISalvageDatabase>();
            if (pDatabase != null)
            {
              if(pDatabase.GetFrontendSalvageData().FormatViewMapping != null)
              {
                  FormatTypeViewData pViewData;
                  
                  int iServerScheduleSalvageIndex = GameUtility.GetSalvageScheduleIndex();
                  
                  if (pDatabase.GetFrontendSalvageData().FormatViewMapping[iServerScheduleSalvageIndex].TryGetValue(m_eFormatType, out pViewData))
                  {
                      sName = pViewData.TextureName;
                  }
              }

            }

            return sName;
        }

        public Color            TopLeftColor;
        public Color            TopRightColor;
        public Color            BottomLeftColor;
        public Color            BottomRightColor;

        /// <summary>
        /// The icon branch hides the text and shows the image, and the other branch does the
        /// reverse. A null argument only skips its own part.
        /// </summary>
        public void Apply(TextMeshProUGUI text, RawImage pImage)
        {
            if (text != null)
            {
                // The key is "Format_" plus the enum name, so a value named X gives "Format_X".
                // The text is set before branching, so it is assigned even when the label is then
                // hidden.
                text.text = Localization.GetString("Format_" + m_eFormatType);
            }

            if (!string.IsNullOrEmpty(GetIconName()))
            {
                if (text != null)
                {
                    text.gameObject.SetActive(false);
                }

                if (pImage != null)
                {
                    pImage.gameObject.SetActive(true);
                    // The icon name is passed both as the image id and, appended to
                    // Constants.kBoosterIngredientsSubPath, as the load path.
                    ArtManager.RequestRawImageSprite(GetIconName(), pImage, Constants.kBoosterIngredientsSubPath + GetIconName());
                }
            }
            else
            {
                if (text != null)
                {
                    text.gameObject.SetActive(true);
                }

                if (pImage != null)
                {
                    pImage.gameObject.SetActive(false);
                }

                if (text != null)
                {
                    text.font       = Font;
                    // VertexGradient is a struct returned by the property. The copy is edited and
                    // then assigned back, so the label picks up all four corners.
                    VertexGradient  vg = text.colorGradient;
                    vg.topLeft      = TopLeftColor;
                    vg.topRight     = TopRightColor;
                    vg.bottomRight  = BottomRightColor;
                    vg.bottomLeft   = BottomLeftColor;
                    text.colorGradient = vg;
                }
            }

        }
    }

    /// <summary>
    /// Editor callback. An empty list is rebuilt from the two hidden entries. Every entry's name is
    /// set to its format name so inspector rows are labeled.
    /// </summary>
    protected void OnValidate()
    {
        if (m_lFontSettings.Count == 0)
        {
            m_lFontSettings = new List<FontSetting>(2);
            m_lFontSettings.Add(_legacyFormatFont);
            m_lFontSettings.Add(_standardFormatFont);
        }

        foreach (FontSetting pSetting in m_lFontSettings)
        {
            pSetting.name = pSetting.m_eFormatType.ToString();
        }
    }

    /// <summary>
    /// Stops at the first entry for format. Entries for the default format that are seen before any
    /// match are remembered, the last one winning. Returns null when neither kind of entry is
    /// found.
    /// </summary>
    public FontSetting GetSettingsForFormat(FormatType format)
    {
        FontSetting pSetting        = null;
        FontSetting pDefaultSetting = null;

        foreach(FontSetting pTempSetting in m_lFontSettings)
        {
            if (pTempSetting.m_eFormatType == format)
            {
                pSetting = pTempSetting;
                break;
            }
            else if (pTempSetting.m_eFormatType == m_eDefaultFormat)
            {
                pDefaultSetting = pTempSetting;
            }
        }

        if (pSetting == null && pDefaultSetting != null)
        {
            //if no seting found for format, then we clone the standard one and set it in the end of the list (to override default in config)
            FontSetting pNewSetting = JsonUtility.FromJson<FontSetting>(JsonUtility.ToJson(pDefaultSetting));
            // The JSON round trip makes a separate object, so retargeting it leaves the default
            // entry unchanged. The private icon cache is not serialized, so the copy looks up its
            // own icon.
            pNewSetting.m_eFormatType = format;
            // Because the clone is appended, the next call for the same format matches it in the
            // loop instead of cloning again.
            m_lFontSettings.Add(pNewSetting);
            pSetting = pNewSetting;
        }

        return pSetting;
    }
}
