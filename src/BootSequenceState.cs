/*
 * Runs the start-up sequence and then picks the first real screen. Resolve clears utility state,
 * then runs a fixed chain of sub-presentations, including password, configuration, Android
 * permission, login, guild, game events, custom events, IAP restore and chat, waiting on each one
 * before the next. Between them it resets the databases and asset bundles, starts the menu
 * playlist, starts kill-switch polling and sets up analytics and notifications. Testers get a
 * version check, a fresh login and a profile load. CheckTransition then sends players who have not
 * finished the Nissa trials straight into their next trial encounter, and everyone else to the
 * main menu's activity log.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.SceneManagement;
using PRIDEREN.View;
using Lorrorio.Unity.BuildTools;

/// <summary>
/// Each PresentationHostComponent field hosts one sub-presentation that Resolve runs by path and
/// waits on.
/// </summary>
public class BootSequenceState : PresentationStateImplementation
{
    [SerializeField]
    private PresentationHostComponent _passwordPresentation;

    [SerializeField]
    private PresentationHostComponent _configurationPresentation;

    [SerializeField]
    private PresentationHostComponent _versionCheckPresentation;

    [SerializeField]
    private PresentationHostComponent _loadDefaultSystemPresentation;

    [SerializeField]
    private PresentationHostComponent _loginPresentation;

    [SerializeField]
    private PresentationHostComponent _initGameEventPresentation;

    [SerializeField]
    private PresentationHostComponent _initCustomEventPresentation;

    [SerializeField]
    private PresentationHostComponent _iapRestorePresentation;

    [SerializeField]
    private PresentationHostComponent _migrationPresentation;

    [SerializeField]
    private PresentationHostComponent _chatPresentation;

    [SerializeField]
    private PresentationHostComponent _androidPermissionPresentation;

    [SerializeField]
    private PresentationHostComponent _playerGuildPresentation;

    [SerializeField]
    private PresentationHostComponent _loadProfilePresentation;

    /// <summary>
    /// Used only to start kill-switch polling once configuration has run.
    /// </summary>
    [SerializeField]
    private AlertState _alertState;

    public override IEnumerator<FlowExecutionStatus> Resolve()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();

            GameUtility.Clear();

            Debug.Log("Integrity Check: " + IntegrityController.GetSignatureHash());

            // The password sub-presentation runs only in builds that require a password, and it
            // runs before any data is reset or loaded.
            if (BuildInfo.RequirePassword)
            {
                yield return status.SetWait(
                    RunSubPresentation.Create(_passwordPresentation)
                    .Run(Path.SubPresentation.PasswordState));
            }

            // Every registered IDatabase and the asset bundle manager are reset before
            // configuration, so a rerun of the boot sequence starts from empty data.
            IList<IDatabase> databases = ApplicationContextProxy.StaticDatabaseLocator.GetList<IDatabase>();
            for (int i = 0; i < databases.Count; ++i)
                databases[i].Reset();

            ApplicationContextProxy.AssetBundleManager.Reset();

            MasterAudio.StartPlaylist(PRIDEREN.Constants.kMusicMenus);

            yield return status.SetWait(
                RunSubPresentation.Create(_configurationPresentation)
                .Run(Path.SubPresentation.ConfigurationState));

            // Polling starts only after the configuration sub-presentation has finished.
            _alertState.StartKillSwitchPolling();

            // The profile is marked invalid before permissions and login run.
            ApplicationContextProxy.UserProfile.ValidInfo = false;

            yield return status.SetWait(
                RunSubPresentation.Create(_androidPermissionPresentation)
                .Run(Path.SubPresentation.AndroidPermissionState));

            AppsFlyerManager.Instance.Initialize();

            yield return status.SetWait(
                RunSubPresentation.Create(_loginPresentation)
                .Run(Path.SubPresentation.LoginState));

            // For tester profiles, login is done twice: after the version check the login info is
            // invalidated, the player logs in again, and the profile is loaded.
            if (ApplicationContextProxy.UserProfile.Tester)
            {
                yield return status.SetWait(
                RunSubPresentation.Create(_versionCheckPresentation)
                .Run(Path.SubPresentation.VersionCheckState));

                ApplicationContextProxy.UserProfile.InvalidateLoginInfo();
                yield return status.SetWait(
                    RunSubPresentation.Create(_loginPresentation)
                    .Run(Path.SubPresentation.LoginState));

                yield return status.SetWait(
                    RunSubPresentation.Create(_loadProfilePresentation)
                    .Run(Path.SubPresentation.LoadProfileState));
            }

            //Workaround for associating primary refferal id setting to mixpanel
            if (!string.IsNullOrEmpty(ApplicationContextProxy.UserProfile.PrimaryReferrerId) && PlayerPrefs.GetInt("MigratedPrimaryRefId", 0) == 0)
            {
                MixpanelManager.Instance.UpdatePrimaryReferrerId(ApplicationContextProxy.UserProfile.PrimaryReferrerId);
                PlayerPrefs.SetInt("MigratedPrimaryRefId", 1);
                // Saving right away keeps the flag if the app stops before PlayerPrefs would
                // otherwise be written.
                PlayerPrefs.Save();
            }

            // The loading screen is turned on before the guild, event, IAP and chat steps, and
            // this method does not turn it off.
            ApplicationContextProxy.ShowLoadingScreen(true);

            yield return status.SetWait(
                RunSubPresentation.Create(_playerGuildPresentation)
                .Run(Path.SubPresentation.PlayerGuildState));

            yield return status.SetWait(
                RunSubPresentation.Create(_initGameEventPresentation)
                .Run(Path.SubPresentation.InitGameEventState));

            yield return status.SetWait(
                RunSubPresentation.Create(_initCustomEventPresentation)
                .Run(Path.SubPresentation.InitCustomEventState));

            LocalNotificationManager.Instance.Initialize();

            yield return status.SetWait(
                RunSubPresentation.Create(_iapRestorePresentation)
                .Run(Path.SubPresentation.IAPRestoreState));

            yield return status.SetWait(
                RunSubPresentation.Create(_chatPresentation)
                .Run(Path.SubPresentation.GameChatState));


            // Called after the last sub-presentation, once the whole boot chain has finished.
            MixpanelManager.Instance.LoadStateFinish();

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();

            // A new target each run, set on every branch below, so exactly one transition is
            // returned.
            RelativeTarget relativeTarget = new RelativeTarget();

            // Only the first plane from Progression.GetPlanes() is used for the trial encounters
            // below.
            if (!ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials)
            {
                //Disabling visual aids for users who are currently doing the nissa trials
                var settings_manager = ApplicationContextProxy.ServiceLocator.Get<CardVisualAidSettings>();
                if (settings_manager != null)
                {
                    CardVisualAidType visual_aid_type = settings_manager.GetNewPlayersCardVisualAidType();
                    // The new-player visual aid type is saved with false as its second argument.
                    settings_manager.SaveCardVisualAidType(visual_aid_type, false);
                }

                UGUINewFeatureView.HideFeatureView();

                // The completed count doubles as the index of the next encounter. For example, 2
                // completed out of 5 selects index 2, the third encounter.
                var completed = ApplicationContextProxy.UserProfile.Progression.GetPlanes()[0].CompletedEncounterCount;
                var encounters = ApplicationContextProxy.UserProfile.Progression.GetPlanes()[0].GetEncounters();
                if (completed < encounters.Count)
                {
                    // Every encounter on the plane, not only the next one, gets the profile's
                    // current planeswalker and deck.
                    for (int encounterIdx = 0; encounterIdx < encounters.Count; ++encounterIdx)
                    {
                        Encounter encounter = encounters[encounterIdx];
                        encounter.SelectedPlaneswalker = ApplicationContextProxy.UserProfile.CurrentPlaneswalker;
                        encounter.SelectedDeck = ApplicationContextProxy.UserProfile.CurrentDeck;

                    }

                    // Sets the global encounter that the GameSceneState sibling will play.
                    ApplicationContextProxy.Encounter = ApplicationContextProxy.UserProfile.Progression.GetPlanes()[0].GetEncounters()[completed];
                    relativeTarget.SetPath(false, Presentation.StatesGuid, RelPath.Parent, Path.Sibling.GameSceneState);
                }
                else
                {
                    // NOTE: This is unlikely to happen, as they have no deck so they cannot win the trials.

                    // User completed trials before - unlikely case but lets handle it anyway
                    ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials = true;

                    relativeTarget.SetPath(false, Presentation.StatesGuid, RelPath.Parent, Path.Sibling.MainMenuState, Path.SubPresentation.ActivityLogState);// MainMenuState
                }
            }
            else
            {
                relativeTarget.SetPath(false, Presentation.StatesGuid, RelPath.Parent, Path.Sibling.MainMenuState, Path.SubPresentation.ActivityLogState);// MainMenuState
            }

            // Returned once, and the following break ends the check.
            yield return status.SetReturn(relativeTarget);

            yield return status.SetBreak();
        }
    }

    /// <summary>
    /// Exit has no cleanup, and the step just becomes ready and breaks.
    /// </summary>
    public override IEnumerator<FlowExecutionStatus> Exit()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();
            yield return status.SetBreak();
        }
    }
}
