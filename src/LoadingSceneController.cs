/*
 * Runs the loading screen: Awake shows the loading indicator spinning, keeps the object alive
 * across scene loads unless told otherwise, and for an unfinished tutorial encounter builds a
 * progress list. SetLoreText fills the title, subtitle and lore labels from the current
 * encounter's plane, event and encounter data, or hides the lore panel. SetTutorialProgression
 * adds one list item per encounter of the current plane and sets the progress slider from the
 * plane's progress. All three read the current encounter from ApplicationContextProxy.
 */
using UnityEngine;
using UnityEngine.UI;
using PRIDEREN.Events;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;
using TMPro;

public class LoadingSceneController : MonoBehaviour
{
    [SerializeField]
    private LoadingIndicator _loadingView;
    [SerializeField]
    private bool _destroyAutomatically;
    [SerializeField]
    private TextMeshProUGUI _loreTitle;
    [SerializeField]
    private TextMeshProUGUI _loreSubTitle;
    [SerializeField]
    private TextMeshProUGUI _loreText;
    [SerializeField]
    private RawImage _background;

    [SerializeField]
    private Transform _tutorialProgressList;

    [SerializeField]
    private GameObject _tutorialProgressItem;

    [SerializeField]
    private Slider _tutorialProgressSlider;

    [SerializeField]
    private GameObject _tutorialListView;

    /// <summary>
    /// The indicator is turned on before anything else so it shows at once. _destroyAutomatically
    /// is read only here, so the object survives later scene loads only if the flag was false when
    /// Awake ran.
    /// </summary>
    void Awake()
	{
        Debug.Log("Awake Loading Controller Auto ? : " + _destroyAutomatically);
        if (_loadingView != null)
        {
            _loadingView.gameObject.SetActive(true);
            _loadingView.SetSpinning(true);
        }
        if (!_destroyAutomatically)
        {
            DontDestroyOnLoad(this.gameObject);
        }

        if (ApplicationContextProxy.Encounter != null)
        {
            if (!string.IsNullOrEmpty(ApplicationContextProxy.Encounter.Environment.Background))
            {
            }

            // The progress list appears only for a tutorial encounter while the profile's Nissa
            // trials are not completed; UserProfile is read without a null check.
            if (ApplicationContextProxy.Encounter.IsTutorial && !ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials)
            {
                if (_tutorialListView != null)
                {
                    _tutorialListView.SetActive(true);
                }
                SetTutorialProgression();
            }
        }
    }

	void OnDestroy()
    {
		Debug.Log("Destroy Loading Controller");
    }

	/// <summary>
	/// Write-only; since Awake is the only reader, setting it after Awake does not change whether
	/// the object survives scene loads.
	/// </summary>
	public bool DestroyOnSceneLoad { set { _destroyAutomatically = value; } }

	/// <summary>
	/// Does nothing unless all three labels are assigned. The title comes from the plane name if
	/// there is one, else from the event. Encounter name and lore are applied afterwards, so when
	/// present they replace the subtitle and text the event branch set.
	/// </summary>
	public void SetLoreText(bool visible)
	{
		if (_loreText && _loreSubTitle && _loreTitle)
		{
			if (visible)
			{
				if (ApplicationContextProxy.Encounter.Plane != null && !string.IsNullOrEmpty(ApplicationContextProxy.Encounter.Plane.Name))
				{
					var plane = ApplicationContextProxy.Encounter.Plane;
                    _loreTitle.text = DescriptionGenerator.ParseLocalizationVariables(plane.Name, plane.LocalizedParams, true).ToUpper();
				}
                else if (ApplicationContextProxy.Encounter.IsPartOfAnEvent)
                {
                    // A quick battle uses fixed localization keys; any other event uses its Name
                    // as the localization key.
                    _loreTitle.text = ApplicationContextProxy.Encounter.GameEvent.IsQuickBattle() ? Lorrorio.Localization.Localization.GetString("General_MainMenu_QuickBattle") : Lorrorio.Localization.Localization.GetString(ApplicationContextProxy.Encounter.GameEvent.Name);
					_loreSubTitle.text = string.Empty;
					_loreText.text = ApplicationContextProxy.Encounter.GameEvent.IsQuickBattle() ? Lorrorio.Localization.Localization.GetString("Play_Story_QuickBattle_Text") : string.Empty;
                }
				
				var encouterData = ApplicationContextProxy.Encounter.Data;
                if (!string.IsNullOrEmpty(encouterData.Name))
				{		
                    string subTitle = DescriptionGenerator.ParseLocalizationVariables(encouterData.Name, encouterData.LocalizedParams, true);
                    _loreSubTitle.text = subTitle.ToUpper();
				}

                string lore = encouterData.Lore;
                if (!string.IsNullOrEmpty(lore))
                {
                    _loreText.text = DescriptionGenerator.ParseLocalizationVariables(lore, encouterData.LocalizedParams, true);
                }
			}
			else
			{
				// Hiding the lore text's parent hides the whole lore block, not just the text.
				_loreText.transform.parent.gameObject.SetActive(false);
			}
		}
	}

    /// <summary>
    /// Needs Encounter.Plane to be non-null and the item prefab and list to be assigned. Items are
    /// numbered from 1, so the third encounter shows "3", and each title is the description of its
    /// first objective or empty if it has none.
    /// </summary>
    public void SetTutorialProgression()
    {
        if (ApplicationContextProxy.Encounter != null)
        {
            var encounters = ApplicationContextProxy.Encounter.Plane.GetEncounters();

            // Stays true for entries before the loop reaches the current encounter, then is false
            // for it and every entry after.
            bool future = true;
            for (int i = 0; i < encounters.Count; ++i)
            {
                var isCurrent = false;
                if (encounters[i] == ApplicationContextProxy.Encounter)
                {
                    future = false;
                    isCurrent = true;
                }

                GameObject nodesObject = GameObject.Instantiate(_tutorialProgressItem);
                // Passing false keeps the prefab's local layout relative to the list instead of
                // its world position.
                nodesObject.transform.SetParent(_tutorialProgressList, false);
                nodesObject.transform.localScale = Vector3.one;

                var nodeView = nodesObject.GetComponent<UGUIProgressionTutoItemView>();
                if (nodeView != null)
                {
                    string title = string.Empty;
                    var objectives = encounters[i].GetObjectives();
                    if (objectives.Count > 0)
                    {
                        title = objectives[0].Description;
                    }
                    nodeView.SetNode(title, (i + 1).ToString(), future, isCurrent);
                }
            }

            if (_tutorialProgressSlider != null)
            {
                _tutorialProgressSlider.value = ApplicationContextProxy.Encounter.Plane.Progress;
            }

            // The list's parent is the panel that is made visible once all items exist.
            _tutorialProgressList.parent.gameObject.SetActive(true);
        }
    }
}
