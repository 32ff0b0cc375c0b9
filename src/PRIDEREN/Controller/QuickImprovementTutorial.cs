/*
 * Runs one step of a main-menu tutorial. DoPlayTutorial reports the tutorial start and its first
 * sub-step to the analytics tracker, spawns the story popup and locks the main menu while the
 * popup is open. When the popup reports completion or dismissal, OnGoToStory makes the menu
 * clickable again. The menu context is looked up in Start, so DoPlayTutorial must run after Start
 * for the lock to apply.
 */
using Lorrorio.Core;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.Events;

namespace PRIDEREN.Controller
{
    public class QuickImprovementTutorial : MonoBehaviour
    {
        [SerializeField]
        private GameObject _tutorialPopupStory;
        // Story popup
        [SerializeField]
        private string _tutorialMenu3Prefix = "MENU_T03";
        [SerializeField]
        private string _tutorialStoryStart = "Step_02";

        private MainMenuContext _menuContext;
        private PRIDEREN.View.UGUITutorialPopupGenericView _storyPopupView;


        /* Unity callbacks */ //------------------------------------------------------------
        
        private void Start()
        {
            _menuContext = GameObject.FindObjectOfType<MainMenuContext>();
        }
        
        /// <summary>
        /// Unity's overloaded null check is false once the popup object is destroyed, so approval
        /// is only forwarded to a popup that still exists.
        /// </summary>
        private void OnDestroy()
        {
            if (_storyPopupView != null)
                _storyPopupView.OnApprovalClicked();
        }

        /* Custom methods */ //-------------------------------------------------------------
        public void DoPlayTutorial()
        {
            MixpanelManager.Instance.TrackTutorialStart(_tutorialMenu3Prefix);
            MixpanelManager.Instance.TrackTutorialSubStep(_tutorialMenu3Prefix, _tutorialStoryStart);

            var popupGo = GameObject.Instantiate(_tutorialPopupStory, Vector3.zero, Quaternion.identity) as GameObject;
            // GetComponentInChildren also searches the spawned root itself; if no view is found,
            // no listener is attached and nothing here unlocks the menu.
            _storyPopupView = popupGo.GetComponentInChildren<PRIDEREN.View.UGUITutorialPopupGenericView>();

            if (_storyPopupView != null)
            {
                _storyPopupView.Completed.AddListener(OnGoToStory);
                _storyPopupView.Dismissed.AddListener(OnGoToStory);
            }

            if (_menuContext != null)
            {
                // The main menu and its tweens are not clickable during the story
                // popup.
                _menuContext.SetMainMenuInteractable(false, null);
                _menuContext.SetMainMenuTweenInteractable(false);
            }
        }
        
        private void OnGoToStory()
        {
            // The main menu is clickable again once the story popup is closed.
            if (_menuContext != null)
            {
                _menuContext.SetMainMenuInteractable(true, null);
            }
        }

    }
}
