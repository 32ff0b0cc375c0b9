/*
 * Drives the tutorial popups shown from the activity log. ActivityLogTutorialStart branches on
 * whether the first booster pack was claimed. If it was not, a booster popup is shown, and its
 * completion sends the activity log the vault booster event. If it was, the menu tutorial is
 * marked done and a story popup is shown, which either jumps to story mode on completion or
 * restores the menu on dismissal. Popups are instantiated from serialized prefabs and report back
 * through their Completed and Dismissed events; menu input is switched off while a popup is up and
 * back on in the story and duplicate-cards handlers.
 */
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Service;
using PRIDEREN.View;
using UnityEngine;

namespace PRIDEREN.Controller
{
    public class ActivityLogTutorial : MonoBehaviour
    {
        /// <summary>
        /// Tracker names sent to the analytics manager when the first-booster tutorial starts and
        /// for its first sub-step.
        /// </summary>
        [SerializeField]
        private string _claimBoosterMixpanelTracker = "MENU_T01";

        [SerializeField]
        private string _claimBoosterStep0MixpanelTracker = "Step_0";

        [SerializeField]
        private GameObject _tutorialPopupBooster;

        [SerializeField]
        private GameObject _tutorialPopupMenu;

        [SerializeField]
        private GameObject _tutorialPopupDuplicateCards;

        [SerializeField]
        private GameObject _tutorialPopupStory;

        /// <summary>
        /// Tracker names for the story-popup branch, used in OnReturnToActivityLog.
        /// </summary>
        [SerializeField]
        private string _tutorialMenu3Prefix = "MENU_T03";

        [SerializeField]
        private string _tutorialStoryStart = "Step_03";

        private MainMenuContext _menuContext;
        private UGUITutorialPopupGenericView _menuPopupView;
        private UGUITutorialPopupGenericView _vaultPopupView;
        private UGUITutorialPopupGenericView _storyPopupView;

        void Start()
        {
            // Looked up once. The other methods null-check it before use, so a scene without a
            // MainMenuContext only skips the menu toggling.
            _menuContext = FindObjectOfType<MainMenuContext>();
        }

        /// <summary>
        /// Polls every frame instead of relying on a button event: while a menu popup view is held
        /// and the main menu is open, that popup is approved.
        /// </summary>
        void Update()
        {
            // HACK - Button up doesn't do the trick
            if (_menuPopupView != null && _menuContext.IsMainMenuOpen())
            {
                _menuPopupView.OnApprovalClicked();
            }
        }

        /// <summary>
        /// Approves any vault popup view still held when this object is destroyed.
        /// </summary>
        void OnDestroy()
        {
            if (_vaultPopupView != null)
            {
                _vaultPopupView.OnApprovalClicked();
            }
        }

        public void ActivityLogSetMainMenuInteractable(bool bEnabled)
        {
            if (_menuContext != null)
            {
                _menuContext.SetMainMenuInteractable(bEnabled);
            }
        }

        public void ActivityLogTutorialStart()
        {
            // False means the booster tutorial still has to run; true skips it and moves on to the
            // story step.
            if (ApplicationContextProxy.UserProfile.Tutorials.ClaimedFirstBoosterPack == false)
            {
                ShowActivityLogTutorial();
            }
            else
            {
                OnReturnToActivityLog();
            }
        }

        private void ShowActivityLogTutorial()
        {   
            // Both tracking calls run before anything is shown, so they are sent even when no
            // booster prefab is assigned.
            MixpanelManager.Instance.TrackTutorialStart(_claimBoosterMixpanelTracker);
            MixpanelManager.Instance.TrackTutorialSubStep(_claimBoosterMixpanelTracker, _claimBoosterStep0MixpanelTracker);

            // Without a booster prefab the popup is skipped and the completion handler runs at
            // once, so the flow still advances to the vault.
            if (_tutorialPopupBooster != null)
            {
                if (_menuContext != null)
                {
                    // Menu input is switched off before the popup is created, and this path does
                    // not switch it back on itself.
                    _menuContext.SetMainMenuInteractable(false);
                }

                GameObject vaultPopup = Instantiate(_tutorialPopupBooster, Vector3.zero, Quaternion.identity);

                UGUITutorialPopupGenericView vaultPopupView = vaultPopup.GetComponentInChildren<UGUITutorialPopupGenericView>();

                if (vaultPopupView != null)
                {
                    // Only Completed is subscribed, so the vault event fires only when the popup
                    // reports completion.
                    vaultPopupView.HasApprovalPopup = true;
                    vaultPopupView.Completed.AddListener(OnActivityLogTutorialCompleted);
                }
            }
            else
            {
                OnActivityLogTutorialCompleted();
            }
        }

        private void OnActivityLogTutorialCompleted()
        {
            // Looked up when the popup completes rather than cached at Start.
            ActivityLogContext activityLogContext = FindObjectOfType<ActivityLogContext>();
            activityLogContext.ActivityLogDispatcher.TriggerEvent(ActivityLogEvents.UpgradeVaultBooster);
        }

        private void OnReturnToActivityLog()
        {
            MixpanelManager.Instance.TrackTutorialStart(_tutorialMenu3Prefix);
            MixpanelManager.Instance.TrackTutorialSubStep(_tutorialMenu3Prefix, _tutorialStoryStart);

            // These profile flags are set as soon as the story popup is shown, before the player
            // completes or dismisses it. Both outcomes therefore leave the menu tutorial marked
            // done and ModifiedTutorial raised.
            ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE = true;
            ApplicationContextProxy.UserProfile.ModifiedTutorial = true;
            ApplicationContextProxy.UserProfile.HasCompletedTutorialThisSession = true;
            MixpanelManager.Instance.TrackFTUEComplete();
            // _tutorialPopupStory must be assigned, because unlike the booster path there is no
            // fallback when the prefab is missing.
            GameObject tutoMenu3Popup = Instantiate(_tutorialPopupStory, Vector3.zero, Quaternion.identity);
            _storyPopupView = tutoMenu3Popup.GetComponentInChildren<UGUITutorialPopupGenericView>();
            if (_storyPopupView != null)
            {
                _storyPopupView.Completed.AddListener(OnGoToStory);
                _storyPopupView.Dismissed.AddListener(ReactivateMenu);
            }

            // HACK - Disable main menu after tuto popup instantiation or it gets disabled before popup show
            if (_menuContext != null)
            {
                _menuContext.SetMainMenuInteractable(false);
            }
        }

        /// <summary>
        /// Account state is written before StoryMode is triggered, so whatever handles that event
        /// sees the series and plane already set.
        /// </summary>
        private void OnGoToStory()
        {
            if (_menuContext != null)
            {
                _menuContext.SetMainMenuInteractable(true);
            }

            ActivityLogContext activityLogContext = FindObjectOfType<ActivityLogContext>();
            IAccountService account = ApplicationContextProxy.ServiceLocator.Get<IAccountService>();

            // The series value 5 is fixed here, while the plane id comes from the configuration
            // database.
            account.SetCurrentSeries(5);
            IGameConfigurationDatabase database = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
            var tutorialPlaneId = database.GetConfigurationValue<string>("tutorial_story_plane_id");
            account.SetCurrentPlane(tutorialPlaneId);
            activityLogContext.ActivityLogDispatcher.TriggerEvent(ActivityLogEvents.StoryMode);
        }

        /// <summary>
        /// Dismiss handler for the story popup: it restores menu input without going to story mode.
        /// </summary>
        private void ReactivateMenu()
        {
            if (_menuContext != null)
            {
                _menuContext.SetMainMenuInteractable(true);
            }
        }

        public void StartDuplicateCardsTutorial()
        {
            if (_menuContext != null)
            {
                _menuContext.SetMainMenuInteractable(false);
            }

            // _tutorialPopupDuplicateCards must be assigned. The popup gets its title and text
            // from fixed identifier strings, and the approval popup is turned on before completion
            // is subscribed.
            GameObject tutoMenu3Popup = Instantiate(_tutorialPopupDuplicateCards, Vector3.zero, Quaternion.identity);
            UGUITutorialPopupGenericView menuPopupView = tutoMenu3Popup.GetComponentInChildren<UGUITutorialPopupGenericView>();
            if (menuPopupView != null)
            {
                menuPopupView.SetTitle("Tuto_Menu_DuplicateCards_Title");
                menuPopupView.SetText("Tuto_Menu_DuplicateCards_Text");
                menuPopupView.HasApprovalPopup = true;
                menuPopupView.Completed.AddListener(OnDuplicateCardsTutorialDone);
            }
        }

        private void OnDuplicateCardsTutorialDone()
        {
            // The tutorial is marked done and the profile flagged as changed even when there is no
            // menu context; the navigation below runs only when a context exists.
            ApplicationContextProxy.UserProfile.Tutorials.CompletedDuplicateCardsFTUE = true;
            ApplicationContextProxy.UserProfile.ModifiedTutorial = true;

            if (_menuContext != null)
            {
                // Order: switch to Inventory, re-enable input, then close the main menu view if
                // one is found.
                _menuContext.GoToSubMenu("Inventory");
                _menuContext.SetMainMenuInteractable(true);

                UGUIMainMenuView mainMenu = FindObjectOfType<UGUIMainMenuView>();
                if (mainMenu != null)
                {
                    mainMenu.CloseMenu();
                }
            }
        }
    }
}
