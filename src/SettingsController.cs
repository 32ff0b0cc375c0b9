/*
 * Runs the in-game pause and settings menu. `Open` hides particles, plays the open tween, then
 * freezes time and fills the objective list, while `Close` restores time, plays the close tween
 * and shows particles again. A zero `Time.timeScale` is how the code tells that the menu is open:
 * Escape in `Update` opens it when time runs and otherwise toggles the quit confirmation, as long
 * as no other popup, loading canvas or finished encounter blocks it. `_isAnimating` stops open and
 * close from overlapping, and `_sceneTransition` (set by quit or restart) makes later opens skip
 * the tween and pause. Tab methods switch between combat log and settings, and the toggles write
 * auto-cast choices to the user profile.
 */
using UnityEngine;
using PRIDEREN.View;
using System.Collections;
using Lorrorio.Tween;
using JetBrains.Annotations;
using PRIDEREN.Controller;
using PRIDEREN.Events;
using PRIDEREN.Service;
using Lorrorio.Core;

public class SettingsController : MonoBehaviour
{
    [SerializeField]
    private GameMenuEventDispatcher _eventDispatcher;
    [SerializeField, ShowName]
    private TweenGroup _openTween;
    [SerializeField, ShowName]
    private TweenGroup _closeTween;
    [SerializeField]
    private GameObject _combatLogSection;
    [SerializeField]
    private GameObject _settingsSection;
    [SerializeField]
    private TweenGroup _selectCombatTab;
    [SerializeField]
    private TweenGroup _selectSettingsTab;
    [SerializeField]
    private GameObject _confirmPopup;
    [SerializeField]
    private UGUIEncounterObjectiveListView _objectiveListView;

    /// <summary>
    /// Set by `ConfirmQuit` and `OnRestartButton` and never cleared here; once set, `DoOpen` only
    /// waits one frame.
    /// </summary>
    private bool _sceneTransition;
    /// <summary>
    /// True while an open or close coroutine runs; `Open`, `Close` and the Escape handler do
    /// nothing meanwhile.
    /// </summary>
    private bool _isAnimating;
    /// <summary>
    /// Makes `ConfirmQuit` act only once even if triggered repeatedly.
    /// </summary>
    private bool _isQuitting;

    private ExileController _exileController;
    private ResultController _resultController;


    private void Start()
    {
        SelectCombatLog();
        // Cached here; the properties below search the scene again whenever the cached reference
        // compares equal to null.
        _exileController = FindObjectOfType<ExileController>();
        _resultController = FindObjectOfType<ResultController>();
    }

    private ExileController ExileController
    {
        get
        {
            if (_exileController == null)
            {
                _exileController = FindObjectOfType<ExileController>();
            }
            return _exileController;
        }
    }

    private ResultController ResultController
    {
        get
        {
            if (_resultController == null)
            {
                _resultController = FindObjectOfType<ResultController>();
            }
            return _resultController;
        }
    }


    public void Open()
    {
        if (_isAnimating)
        {
            return;
        }

        // Time already stopped is taken to mean the menu is open or the game is paused, so the
        // open is ignored.
        if (Mathf.Approximately(Time.timeScale, 0f))
        {
            return;
        }

        if (GameController.Instance != null)
        {
            // Particles are hidden while the menu is up; `DoClose` turns them back on.
            GameController.Instance.SetParticleVisibility(false);
        }
        _confirmPopup.SetActive(false);

        StartCoroutine(DoOpen());
    }

    [UsedImplicitly]
    private void ConfirmQuit()
    {
        if (!_isQuitting)
        {
            _isQuitting = true;
            _sceneTransition = true;

            // In the tutorial, before the Nissa trials are completed, quitting closes the whole
            // application instead of leaving the encounter.
            if (ApplicationContextProxy.Encounter.IsTutorial && !ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials)
            {
                Application.Quit();
            }
            else
            {
                // The menu left time at zero, so it is restored before the exit flow starts,
                // keeping any scaled-time behaviour in it from freezing.
                Time.timeScale = 1f;
                UGUIGameControlView gameControlView = FindObjectOfType<UGUIGameControlView>();
                gameControlView.OnExitGame();
            }
        }
    }

    private IEnumerator DoOpen()
    {
        _isAnimating = true;

        if (!_sceneTransition)
        {
            // The tween plays while time still runs; time is stopped only after it finishes plus
            // one more frame.
            yield return StartCoroutine(_openTween.PlayAndWait());
            yield return null;
            // From here on `Update` treats the menu as open, and Escape toggles the quit
            // confirmation.
            Time.timeScale = 0f;

            if (_objectiveListView != null)
            {
                GameController.Instance.UpdateMissions();

                if (ApplicationContextProxy.Encounter.GameEvent != null)
                {
                    // Objective source: a quick battle uses the event's own objectives; other
                    // events use the encounter's objectives with a flag for PVP; no event uses the
                    // encounter's objectives without the flag.
                    if (ApplicationContextProxy.Encounter.GameEvent.IsQuickBattle())
                    {
                        _objectiveListView.SetObjectives(ApplicationContextProxy.Encounter, ApplicationContextProxy.Encounter.GameEvent.Objectives, new System.Collections.Generic.List<PRIDEREN.Model.EncounterObjective>(), null);
                    }
                    else
                    {
                        Debug.Log("Todo: PVE_PVP");
                        _objectiveListView.SetObjectives(ApplicationContextProxy.Encounter, ApplicationContextProxy.Encounter.GetObjectives(), new System.Collections.Generic.List<PRIDEREN.Model.EncounterObjective>(), null, ApplicationContextProxy.Encounter.GameEvent.EventType == PRIDEREN.Data.GameEventType.PVP);
                    }
                }
                else 
                { 
                    _objectiveListView.SetObjectives(ApplicationContextProxy.Encounter, ApplicationContextProxy.Encounter.GetObjectives(), new System.Collections.Generic.List<PRIDEREN.Model.EncounterObjective>(), null); 
                }
            }
        }
        else
        {
            yield return null;
        }

        _isAnimating = false;
    }

    public void OnQuitButton()
    {
        // Tutorial encounters quit without asking for confirmation.
        if (ApplicationContextProxy.Encounter.IsTutorial)
        {
            ConfirmQuit();
        }
        else
        {
            ShowConfirm();
        }
    }

    public void OnRestartButton()
    {
        _eventDispatcher.TriggerEvent(GameMenuEvents.Restart);
        // Time is restored so the restart is not frozen, and `_sceneTransition` stops a later
        // `Open` from pausing again.
        Time.timeScale = 1f;
        _sceneTransition = true;
    }

    private void ShowConfirm()
    {
        _confirmPopup.SetActive(true);
    }

    public void ConfirmCancel()
    {
        _confirmPopup.SetActive(false);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !_isAnimating)
        {
            // Escape does nothing while a tutorial popup or exile popup shows, a "LoadingCanvas"
            // object exists, or the encounter is completed.
            if (TutorialController.Instance == null || !TutorialController.Instance.IsShowingPopup)
            {
                if (!ExileController.IsShowingPopup
                    && GameObject.Find("LoadingCanvas") == null
                    && _confirmPopup != null
                    && !ResultController.EncounterCompleted)
                {
                    // Running time opens the menu; with time stopped, Escape alternates between
                    // showing and hiding the confirmation and never closes the menu itself.
                    if (!Mathf.Approximately(Time.timeScale, 0f))
                    {
                        Open();
                    }
                    else if (!_confirmPopup.activeSelf)
                    {
                        ShowConfirm();
                    }
                    else
                    {
                        ConfirmCancel();
                    }
                }
            }
        }
    }

    public void Close()
    {
        if (_isAnimating)
        {
            return;
        }
        StartCoroutine(DoClose());
    }

    private IEnumerator DoClose()
    {        
        _isAnimating = true;
        // Time resumes before the close tween, so the game runs again as the menu animates out.
        Time.timeScale = 1f;

        yield return StartCoroutine(_closeTween.PlayAndWait());
        GameController.Instance.SetParticleVisibility(true);

        _isAnimating = false;
    }

    public void ToggleAutoCastCreature(bool value)
    {
        ApplicationContextProxy.UserProfile.AutoCastCreature = value;
    }

    public void ToggleAutoCastSpells(bool value)
    {
        ApplicationContextProxy.UserProfile.AutoCastSpells = value;
    }

    public void ToggleAutoCastSupports(bool value)
    {
        ApplicationContextProxy.UserProfile.AutoCastSupports = value;
    }

    public void SaveSettings()
    {
        ApplicationContextProxy.UserProfile.Save();
    }

    public void SelectSettings()
    {
        _combatLogSection.SetActive(false);
        _settingsSection.SetActive(true);

        if(_selectCombatTab)
        {
            // Reversing before and after `PlayGroup` plays the combat tab's tween backwards once
            // and leaves the group facing forward for its next play.
            _selectCombatTab.ReverseAll();
            _selectCombatTab.PlayGroup();
            _selectCombatTab.ReverseAll();
        }

        _selectSettingsTab.PlayGroup();
    }

    public void SelectCombatLog()
    {
        // With either the combat section or its tab missing, nothing changes; `Start` calls this
        // to select the combat log by default.
        if(_combatLogSection != null && _selectCombatTab != null)
        {
            _combatLogSection.SetActive(true);
            _settingsSection.SetActive(false);

            _selectCombatTab.PlayGroup();

            _selectSettingsTab.ReverseAll();
            _selectSettingsTab.PlayGroup();
            _selectSettingsTab.ReverseAll();
        }
    }
}
