/*
 * Shows one planeswalker's name, art, mana background, health, level and experience progress, and
 * forwards the level button's hold, release and drag and the heal button to event dispatchers. The
 * planeswalker is read lazily from the encounter's selected planeswalker unless RefreshData is
 * handed one. RefreshData is started on each enable; it waits for a planeswalker, lays out the
 * widgets and ends in OnDataUpdated. Progression events for experience, committed gain and health
 * rerun OnDataUpdated or ExperienceUpdated, which rewrite labels and play tweens only when the
 * text changes. Update recomputes the regeneration timer, health text and level button state every
 * frame.
 */
using System;
using System.Collections;
using Lorrorio.Core;
using Lorrorio.Localization;
using Lorrorio.Tween;
using Lorrorio.UI;
using Lorrorio.Utils;
using PRIDEREN.Controller;
using PRIDEREN.Events;
using PRIDEREN.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    [RequireComponent(typeof(UISelectionListItem))]
    public class UGUIPlaneswalkerPostGameView : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private ProgressionEventDispatcher _progressionEventDispatcher;

        [SerializeField]
        private MainMenuEventDispatcher _mainMenuEventDispatcher;

        [SerializeField]
        private GameMenuEventDispatcher _gameMenuEventDispatcher;

        [SerializeField]
        private Mask _frameMask;

        [SerializeField]
        private GameObject _transformButtonContainer;

        [SerializeField]
        private RawImage _imageBackground;

        /// <summary>
        /// When true during a tutorial encounter, Update keeps the timer container hidden whatever
        /// the damage.
        /// </summary>
        [SerializeField]
        private bool _inGameView;

        [Header("Name")]
        [SerializeField]
        private TMPro.TextMeshProUGUI _nameLabel;

        [Header("Colors")]
        [SerializeField]
        private ManaColorBg _manaColorBg;

        [Header("Hp")]
        [SerializeField]
        private GameObject _hpContainer;

        [SerializeField]
        private TMPro.TextMeshProUGUI _hpLabel;

        /// <summary>
        /// Used to tint the current HP number whenever predicted damage is above zero, both in
        /// Update and OnDataUpdated.
        /// </summary>
        [SerializeField]
        private Color _notFullHpColor;

        /// <summary>
        /// Played by OnDataUpdated only when the rebuilt HP text differs from the label, so
        /// repeated events with the same values do not replay it.
        /// </summary>
        [SerializeField, ShowName]
        private TweenGroup _hpUpTween;

        [Header("Level")]
        [SerializeField]
        private Slider _expSlider;

        [SerializeField]
        private Button _levelButton;

        [SerializeField]
        private TMPro.TextMeshProUGUI _costLabel;

        /// <summary>
        /// Played by ExperienceUpdated only when the formatted level text differs from what the
        /// label already shows.
        /// </summary>
        [SerializeField, ShowName]
        private TweenGroup _levelUpTween;

        [SerializeField]
        private TMPro.TextMeshProUGUI _levelLabel;

        [SerializeField]
        private TMPro.TextMeshProUGUI _maxLevelLabel;

        [Header("Timer")]
        [SerializeField]
        private Text _timerLabel;
        [SerializeField]
        private GameObject _timerContainer;

        /// <summary>
        /// Invoked at the end of RefreshData, after OnDataUpdated; nothing fires while RefreshData
        /// is still waiting for a planeswalker.
        /// </summary>
        [NonSerialized]
        public UnityEngine.Events.UnityEvent OnDataRefreshed = new UnityEngine.Events.UnityEvent();

        /// <summary>
        /// Only the Planeswalker getter and RefreshData's forcePlaneswalker assign this, and no
        /// method here resets it to null.
        /// </summary>
        private Model.Planeswalker _planeswalker;
        /// <summary>
        /// Set when an art request is issued rather than when it completes; together with
        /// _loadedArtId it lets RefreshData skip re-requesting the same art.
        /// </summary>
        private bool _isArtLoaded;
        private ArtManager.Texture2DRequest _artRequest;
        private string _loadedArtId;
        #endregion Fields


        #region Properties

        public Model.Planeswalker Planeswalker
        {
            get
            {
                // Caches the encounter's selection on first non-null read; while no planeswalker
                // is selected each access queries again, which RefreshData's wait loop relies on.
                return _planeswalker ?? (_planeswalker = ApplicationContextProxy.Encounter.SelectedPlaneswalker);
            }
        }

        public Mask FrameMask
        {
            get { return _frameMask; }
        }

        #endregion Properties


        #region Cycle

        private void Awake()
        {
            // Registered in Awake rather than OnEnable, so the listeners stay attached while the
            // object is disabled and are removed only in OnDestroy.
            _progressionEventDispatcher.AddListener(ProgressionEvents.ExperienceUpdated, ExperienceUpdated);
            _progressionEventDispatcher.AddListener(ProgressionEvents.CommitExperienceGain, OnDataUpdated);
            _progressionEventDispatcher.AddListener(ProgressionEvents.HealthUpdated, OnDataUpdated);
        }

        private void OnEnable()
        {
            // Started on the shared CoroutineHelper, so the coroutine belongs to that behaviour
            // rather than to this component.
            SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(RefreshData());
        }

        private void OnDisable()
        {
            // The request reference is kept, but clearing the flag makes the next RefreshData
            // issue a new request even for the same art id.
            if(_artRequest != null)
            {
                _artRequest.Cancel();
                _isArtLoaded = false;
            }
        }

        private void OnDestroy()
        {
            // Reading the getter here may still pull the planeswalker from the encounter if none
            // was cached yet.
            if(Planeswalker != null)
            {
                Planeswalker.AlternateFormActive = false;
            }

            _progressionEventDispatcher.RemoveListener(ProgressionEvents.ExperienceUpdated, ExperienceUpdated);
            _progressionEventDispatcher.RemoveListener(ProgressionEvents.CommitExperienceGain, OnDataUpdated);
            _progressionEventDispatcher.RemoveListener(ProgressionEvents.HealthUpdated, OnDataUpdated);
        }

        private void Update()
        {
            if(Planeswalker != null && !Planeswalker.Locked)
            {
                if(null != _timerContainer)
                {
                    if (ApplicationContextProxy.Encounter != null && ApplicationContextProxy.Encounter.IsTutorial && _inGameView)
                    {
                        _timerContainer.SetActive(false);
                    }
                    else
                    {
                        // The timer is shown only while predicted damage is above zero, that is
                        // while health is still regenerating.
                        _timerContainer.SetActive(Planeswalker.PredictedDamageTaken > 0);
                    }
                }

                if(null != _timerLabel)
                {
                    // Refreshes the model's regeneration values before
                    // MillisecondsUntilNextRegeneration is read.
                    Planeswalker.CalculateTimeUntilNextHpRegeneration();
                    // Milliseconds become ticks for a DateTime counted from zero, formatted as
                    // minutes and seconds: 95000 ms shows 01:35, while 3700000 ms (1 h 1 min 40 s)
                    // shows 01:40 because hours are not printed.
                    _timerLabel.text = new DateTime(Planeswalker.MillisecondsUntilNextRegeneration * TimeSpan.TicksPerMillisecond).ToString("mm:ss");
                }

                if(null != _hpLabel)
                {
                    // Brings predicted HP up to date before it is formatted; for example 7 of 10
                    // with damage pending gives the tinted 7 followed by /10.
                    Planeswalker.CalculateHpRegenerated();
                    string hpText = Planeswalker.PredictedDamageTaken > 0
                        ? TextUtil.Colorize(Planeswalker.PredictedCurrentHp.ToString(), _notFullHpColor)
                        : Planeswalker.PredictedCurrentHp.ToString();
                    _hpLabel.text = string.Format("{0}/{1}", hpText, Planeswalker.MaxHp);
                }

                if (_levelButton != null)
                {
                    // Once max level is reached the level widgets are hidden every frame; the else
                    // branch only restores interactivity and does not re-show them.
                    if (Planeswalker.IsMaxLevel)
                    {
                        _levelButton.interactable = false;
                        _levelButton.gameObject.SetActive(false);
                        _expSlider.gameObject.SetActive(false);
                        _maxLevelLabel.gameObject.SetActive(true);
                    }
                    else
                    {                        
                        _levelButton.interactable = true;
                    }
                }
            }
            else
            {
                if (null != _timerContainer)
                {
                    _timerContainer.SetActive(false);
                }
            }
        }

        #endregion Cycle


        #region Getters

        /// <summary>
        /// Waits for a planeswalker, then sets up every widget once. A non-null forcePlaneswalker
        /// replaces the cached one before the wait. Potion regeneration is recalculated first.
        /// </summary>
        public IEnumerator RefreshData(Model.Planeswalker forcePlaneswalker = null)
        {
            ApplicationContextProxy.UserProfile.CalculatePotionsRegenerated();

            if (forcePlaneswalker != null)
            {
                _planeswalker = forcePlaneswalker;
            }

            // Yields one frame at a time; the getter re-queries the encounter on each pass, so the
            // loop ends as soon as a selection exists and keeps waiting otherwise.
            while (Planeswalker == null)
            {
                yield return null;
            }

            // Tells the progression dispatcher which planeswalker the following progression events
            // concern.
            _progressionEventDispatcher.SetPlaneswalker.Invoke(Planeswalker);

            // Hidden during the refresh and re-shown at the end only if the data lists alternate
            // abilities.
            if (_transformButtonContainer != null)
                _transformButtonContainer.SetActive(false);

            if (_nameLabel != null)
            {
                _nameLabel.text = Planeswalker.LocalizedName.ToUpper();
                // Keeps the label's x and y and sets z to 0.
                _nameLabel.transform.localPosition = new Vector3(
                                                        _nameLabel.transform.localPosition.x,
                                                        _nameLabel.transform.localPosition.y,
                                                        0.0f);
            }

            if (Planeswalker.Art != null)
            {
                // A new request is made only when nothing is flagged as loaded or the art id
                // changed, and any earlier request is cancelled first.
                if (!_isArtLoaded || _loadedArtId != Planeswalker.Art.ArtId)
                {
                    if (_artRequest != null)
                    {
                        _artRequest.Cancel();
                    }

                    _loadedArtId = Planeswalker.Art.ArtId;
                    // Both the request key and the path use the art id with the "_alpha" suffix;
                    // the result goes into _imageBackground.
                    _artRequest = ArtManager.RequestRawImageSprite(Planeswalker.Art.ArtId + "_alpha", _imageBackground, 
                        ArtManager.GetPlaneswalkerArtPath(Planeswalker.Data.Series, Planeswalker.Art.ArtId + "_alpha"));
                    _isArtLoaded = true;
                }
                else
                    yield return null;
            }
            else
                yield return null;

            _manaColorBg.Setup(Planeswalker.Data.Mana, false);

            // A locked planeswalker shows no health, experience slider, level button or max level
            // label.
            if (Planeswalker.Locked)
            {
                _hpContainer.SetActive(false);
                _expSlider.gameObject.SetActive(false);
                _levelButton.gameObject.SetActive(false);
                _maxLevelLabel.gameObject.SetActive(false);
            }
            else if(_expSlider != null)
            {
                // The slider only displays progress, so user input on it is disabled.
                _expSlider.gameObject.SetActive(true);
                _expSlider.interactable = false;

                _hpContainer.SetActive(true);

                // Restores full opacity on the level label while keeping its RGB.
                _levelLabel.color = new Color(_levelLabel.color.r, _levelLabel.color.g, _levelLabel.color.b, 1f);
                _levelButton.gameObject.SetActive(true);
                _levelLabel.text = string.Format(Localization.GetString("General_Level"), Planeswalker.Level);
                // Max layout applies when the level reaches the data's maximum or no experience
                // remains to earn; for example required 500 and current 500 leaves 0.
                if (Planeswalker.Level >= Planeswalker.Data.MaxLevel || Planeswalker.ExperienceRequired - Planeswalker.CurrentExperience <= 0)
                {
                    _levelButton.interactable = false;
                    _levelButton.gameObject.SetActive(false);
                    _expSlider.gameObject.SetActive(false);
                    _maxLevelLabel.gameObject.SetActive(true);
                }
                else
                {
                    _maxLevelLabel.gameObject.SetActive(false);
                    // Fraction of the current level already earned: required 500, current 380,
                    // additional 200 leaves 120, so 1 - 120/200 = 0.4. The float casts force a
                    // fractional division.
                    _expSlider.value = 1.0f - (float)(Planeswalker.ExperienceRequired - Planeswalker.CurrentExperience) / (float)Planeswalker.AdditionalExperienceRequired;
                    // Formats the cost with the experience still needed and the next level, for
                    // example 120 and 6 at level 5.
                    _costLabel.text = string.Format(Localization.GetString("Deckslot_Pw_LevelText"), Planeswalker.ExperienceRequired - Planeswalker.CurrentExperience, Planeswalker.Level + 1);
                }
            }

            if (_transformButtonContainer != null)
                _transformButtonContainer.SetActive(Planeswalker.Data.AlternateAbilities != null && Planeswalker.Data.AlternateAbilities.Count > 0);

            // OnDataUpdated then fills the HP label and reruns the level logic through
            // ExperienceUpdated.
            OnDataUpdated();
            OnDataRefreshed.Invoke();
        }

        /// <summary>
        /// Handles CommitExperienceGain and HealthUpdated events and closes RefreshData. It builds
        /// HP text the same way Update does, writes it and plays the tween only on change, then
        /// chains to ExperienceUpdated.
        /// </summary>
        private void OnDataUpdated()
        {
            if (Planeswalker == null)
                return;

            string hpText = Planeswalker.PredictedDamageTaken > 0
                           ? TextUtil.Colorize(Planeswalker.PredictedCurrentHp.ToString(), _notFullHpColor)
                           : Planeswalker.PredictedCurrentHp.ToString();

            hpText = string.Format("{0}/{1}", hpText, Planeswalker.MaxHp);

            if (_hpLabel.text != hpText)
            {
                _hpLabel.text = hpText;
                _hpUpTween.PlayGroup();
            }

            ExperienceUpdated();
        }

        /// <summary>
        /// Handles ExperienceUpdated events and closes OnDataUpdated. A change in the formatted
        /// level text is treated as a level-up: the label is rewritten, the tween plays and, if a
        /// tutorial controller exists, its level-up coroutine starts. Then the same max-level rule
        /// as RefreshData picks which widgets to show.
        /// </summary>
        private void ExperienceUpdated()
        {
            if (_levelLabel != null && _levelLabel.text != string.Format(Localization.GetString("General_Level"), Planeswalker.Level))
            {
                _levelLabel.text = string.Format(Localization.GetString("General_Level"), Planeswalker.Level);
                _levelUpTween.PlayGroup();

                if (TutorialController.Instance != null)
                {
                    SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(TutorialController.Instance.OnGainLevelUpTutorialEvent());
                }
            }

            if (Planeswalker.Level >= Planeswalker.Data.MaxLevel || Planeswalker.ExperienceRequired - Planeswalker.CurrentExperience <= 0)
            {
                _levelButton.interactable = false;
                _levelButton.gameObject.SetActive(false);
                _expSlider.gameObject.SetActive(false);
                _maxLevelLabel.gameObject.SetActive(true);
            }
            else
            {
                _maxLevelLabel.gameObject.SetActive(false);
                _expSlider.value = 1.0f - (float)(Planeswalker.ExperienceRequired - Planeswalker.CurrentExperience) / (float)Planeswalker.AdditionalExperienceRequired;
                _costLabel.text = string.Format(Localization.GetString("Deckslot_Pw_LevelText"), Planeswalker.ExperienceRequired - Planeswalker.CurrentExperience, Planeswalker.Level + 1);
            }
        }

        #endregion Getters


        #region Action Event Handlers

        /// <summary>
        /// Pressing the level button starts experience gain through the progression dispatcher. It
        /// does nothing when the button is not interactable. With no soft currency it raises
        /// OutOfCurrency instead: on the game-menu dispatcher if the active scene is "scene_main",
        /// otherwise on the main-menu dispatcher.
        /// </summary>
        public void OnHoldGainExperience()
        {
            if (!_levelButton.interactable)
            {
                return;
            }

            if (ApplicationContextProxy.UserProfile.Currency.Soft <= 0)
            {
                if (SceneManager.GetActiveScene().name == "scene_main")
                {
                    _gameMenuEventDispatcher.TriggerEvent(GameMenuEvents.OutOfCurrency);
                }
                else
                {
                    _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.OutOfCurrency);
                }

                return;
            }

            _progressionEventDispatcher.TriggerEvent(ProgressionEvents.EnableExperienceGain);
        }

        public void OnReleaseDisableExperience()
        {
            // Uses the same guards as the hold handler, so with zero soft currency no
            // DisableExperienceGain is sent.
            if (!_levelButton.interactable || ApplicationContextProxy.UserProfile.Currency.Soft <= 0)
            {
                return;
            }

            _progressionEventDispatcher.TriggerEvent(ProgressionEvents.DisableExperienceGain);
        }

        /// <summary>
        /// Converts the mouse position into the level button's local space using the main camera.
        /// It treats leaving the half-width and half-height box around the local origin as a
        /// release: on a 200x80 button, x beyond ±100 or y beyond ±40 stops the gain.
        /// </summary>
        public void OnDragLevelButton()
        {
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(_levelButton.GetComponent<RectTransform>(), Input.mousePosition, Camera.main, out localPoint);
            Rect rect = _levelButton.GetComponent<RectTransform>().rect;
            if (Mathf.Abs(localPoint.x) > rect.width / 2 ||
                Mathf.Abs(localPoint.y) > rect.height / 2)
            {
                OnReleaseDisableExperience();
            }
        }

        /// <summary>
        /// Only a planeswalker below max HP is sent for regeneration. The game-menu dispatcher
        /// takes it through ParameterObject and the main-menu one through Parameter, each set
        /// before the event is triggered.
        /// </summary>
        public void OnClickHeal()
        {
            if(Planeswalker.PredictedCurrentHp < Planeswalker.MaxHp)
            {
                if (SceneManager.GetActiveScene().name == "scene_main")
                {
                    _gameMenuEventDispatcher.ParameterObject = Planeswalker;
                    _gameMenuEventDispatcher.TriggerEvent(GameMenuEvents.RegeneratePlaneswalker);
                }
                else
                {
                    _mainMenuEventDispatcher.Parameter = Planeswalker;
                    _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.RegeneratePlaneswalker);
                }                
            }
        }

        #endregion Action Event Handlers
    }
}
