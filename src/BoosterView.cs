/*
 * Shows a booster or salvage pack tile from a BoosterOpeningDefinition. Setup first cancels
 * pending texture requests and hides the images through OnDisable. It then asks the definition for
 * a background and, for boosters, for top and middle icons; each image is shown only once its
 * request reports done. Salvage packs instead show the salvage content, a rarity marker and a
 * format label. The three request fields are the shared state that OnDisable cancels and clears.
 */
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoosterView : MonoBehaviour
{
    public RawImage Background;

    public TextMeshProUGUI BoosterCount;

    [Header("Booster")]
    public GameObject m_pBoosterContent;

    public RawImage TopIcon;
    public RawImage MiddleIcon;

    [Header("Salvage")]
    public GameObject m_pSalvageContent;

    public GameObject[] m_vRarity;

    [SerializeField] private TextMeshProUGUI _formatSeriesText;
    [SerializeField] private RawImage m_imageRepresentation;
    #region Private Variables

    private PRIDEREN.ArtManager.Texture2DRequest _backgroundRequest;
    private PRIDEREN.ArtManager.Texture2DRequest _topIconRequest;
    private PRIDEREN.ArtManager.Texture2DRequest _middleIconRequest;

    #endregion Private Variables

    /// <summary>
    /// Calling OnDisable here hides the background and icons before any Setup, so each appears only
    /// when its texture request completes.
    /// </summary>
    private void Awake()
    {
        OnDisable();
    }

    #region Public Methods

    public void Setup(BoosterOpeningDefinition definition)
    {
        // Cancels and clears requests left from an earlier Setup and hides the images again before
        // new requests start.
        OnDisable();

        if (Background != null)
        {
            _backgroundRequest = definition.RequestBackground(Background);

            if (_backgroundRequest != null)
            {
                // Each request is made persistent and given a callback that activates its image
                // when done.
                _backgroundRequest.MakePersist();

                _backgroundRequest.AddOnDone(tex =>
                {
                    Background.gameObject.SetActive(true);
                });
            }
        }

        if (definition.IsSalvage())
        {
            if (m_pSalvageContent != null)
            {
                m_pSalvageContent.SetActive(true);
            }

            if (m_pBoosterContent != null)
            {
                m_pBoosterContent.SetActive(false);
            }

            // Salvage packs colour the background by rarity; boosters instead reset it to white
            // below.
            SetRarity(definition.GetRarity());
            SetFormat(definition.GetFormatType());
        }
        else
        {
            if (m_pSalvageContent != null)
            {
                m_pSalvageContent.SetActive(false);
            }

            if (m_pBoosterContent != null)
            {
                m_pBoosterContent.SetActive(true);
            }

            _topIconRequest = definition.RequestIconTop(TopIcon);

            if (_topIconRequest != null)
            {
                _topIconRequest.MakePersist();

                _topIconRequest.AddOnDone(tex =>
                {
                    TopIcon.gameObject.SetActive(true);
                });
            }

            _middleIconRequest = definition.RequestIconMiddle(MiddleIcon);

            if (_middleIconRequest != null)
            {
                _middleIconRequest.MakePersist();

                _middleIconRequest.AddOnDone(tex =>
                {
                    MiddleIcon.gameObject.SetActive(true);
                });
            }

            if (Background != null)
            {
                Background.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Looks up a FontSettingFactory in the scene on each call; when none exists, the format text
    /// and image are left unchanged.
    /// </summary>
    public void SetFormat(FormatType eFormatType)
    {
        var settingsFactory = FindObjectOfType<FontSettingFactory>();
        if (settingsFactory != null)
        {
            var fontSetting = settingsFactory.GetSettingsForFormat(eFormatType);
            fontSetting.Apply(_formatSeriesText, m_imageRepresentation);
        }
    }

    protected void SetRarity(Rarity eRarity)
    {
        if (m_vRarity != null)
        {
            // Activates only the marker whose index equals the rarity's integer value. Example: a
            // rarity that casts to 2 turns on m_vRarity[2] and turns off the rest, while a value
            // outside the array leaves every marker off.
            int iRarity = (int)eRarity;

            for (int i = 0; i < m_vRarity.Length; ++i)
            {
                if (m_vRarity[i] != null)
                {
                    m_vRarity[i].SetActive(i == iRarity);
                }
            }
        }

        if (Background != null)
        {
            Background.color = IconFactory.Instance.GetRarityColor(eRarity);
        }
    }

    /// <summary>
    /// Each request is cancelled and then nulled, so a repeated call cancels nothing twice and only
    /// hides the images again.
    /// </summary>
    public void OnDisable()
    {
        if (_backgroundRequest != null)
        {
            _backgroundRequest.Cancel();
            _backgroundRequest = null;
        }

        if (_topIconRequest != null)
        {
            _topIconRequest.Cancel();
            _topIconRequest = null;
        }

        if (_middleIconRequest != null)
        {
            _middleIconRequest.Cancel();
            _middleIconRequest = null;
        }

        if (Background != null)
        {
            Background.gameObject.SetActive(false);
        }

        if (TopIcon != null)
        {
            TopIcon.gameObject.SetActive(false);
        }

        if (MiddleIcon != null)
        {
            MiddleIcon.gameObject.SetActive(false);
        }
    }

    #endregion Public Methods
}
