/*
 * Shows an intro tutorial popup from a prefab and records its completion in the user profile.
 * ShowStoryModeTutorial creates the popup, finds its view among the children, and sets the title
 * and text keys. It then enables the approval popup and listens for completion. Completion flags
 * the tutorial as done and marks the tutorial data as modified.
 */
using UnityEngine;
using Lorrorio.Core;
using PRIDEREN.View;

namespace PRIDEREN.Controller
{
    public class StoryModeTutorial : MonoBehaviour
    {
        [SerializeField]
        private GameObject _tutorialPopupBFZ;

        private UGUITutorialPopupGenericView _tutorialBFZView;
        
        private void OnDestroy()
        {
            // If a popup view was created, destroying this object triggers its approval click.
            if (_tutorialBFZView != null)
            {
                _tutorialBFZView.OnApprovalClicked();
            }
        }

        public void StoryModeTutorialStart()
        {
        }

        private void ShowStoryModeTutorial()
        {
            if (_tutorialPopupBFZ != null)
            {
                GameObject popup = Instantiate(_tutorialPopupBFZ, Vector3.zero, Quaternion.identity) as GameObject;
                _tutorialBFZView = popup.GetComponentInChildren<UGUITutorialPopupGenericView>();

                // Without the view component the popup stays up, but no completion is ever
                // recorded.
                if (_tutorialBFZView != null)
                {
                    _tutorialBFZView.SetTitle("Tuto_BFZ_Intro_Title", null);
                    _tutorialBFZView.SetText("Tuto_BFZ_Intro_Text", null);
                    _tutorialBFZView.HasApprovalPopup = true;

                    _tutorialBFZView.Completed.AddListener(OnBFZTutorialCompleted);
                }
            }
        }

        private void OnBFZTutorialCompleted()
        {
            ApplicationContextProxy.UserProfile.Tutorials.CompletedBFZStoryModeTutorial = true;
            ApplicationContextProxy.UserProfile.ModifiedTutorial = true;
        }
    }
}
