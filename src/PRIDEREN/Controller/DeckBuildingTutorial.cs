/*
 * Runs three first-time deck-building tutorials as chains of popup prefabs and records each one as
 * finished in the user profile. The main tutorial shows three popups in turn, each opened from the
 * previous popup's Completed event. The themed-deck and auto-fill tutorials each show a single
 * popup. Each tutorial ends by setting its completion flag, marking the tutorials as modified and
 * starting UpdateTutorial to send them to the backend.
 */
using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.Events;
using PRIDEREN.Service;
using System.Collections;
using UnityEngine;

namespace PRIDEREN.Controller
{
	public class DeckBuildingTutorial : MonoBehaviour
	{
		#region Variables

		[SerializeField] private DeckBuildingEventDispatcher _eventDispatcher = null;
		[SerializeField] private GameObject _tutorialGenericConfirmPopup = null;
		[SerializeField] private GameObject _tutorialDeckPanelPopup = null;
		[SerializeField] private GameObject _tutorialRemoveCardPopup = null;
		[SerializeField] private GameObject _tutorialAutoFillPopup = null;
		[SerializeField] private GameObject _tutorialPopupThemedDecks = null;

		private GameObject _arrowInstance = null;
		/// <summary>
		/// Third popup of the main tutorial, kept so OnCollectionPanelClicked can close it from
		/// outside the popup.
		/// </summary>
		private View.UGUITutorialPopupGenericView _deckPanelTutorial = null;
		private View.UGUITutorialPopupGenericView _themedDeckPanelTutorial = null;
		/// <summary>
		/// Auto-fill popup, kept so OnAutoFill can close it once the deck manager reports an
		/// auto-fill.
		/// </summary>
		private View.UGUITutorialPopupGenericView _autoFillView = null;

		#endregion Variables

		#region Estabth Tuto

		/// <summary>
		/// Entry point of the main chain. If the prefab has no popup view, nothing is subscribed
		/// and the chain stops here.
		/// </summary>
		public void DeckBuildingTutorialStart()
		{
			GameObject tuto = GameObject.Instantiate(_tutorialGenericConfirmPopup, Vector3.zero, Quaternion.identity);
			View.UGUITutorialPopupGenericView popupView = tuto.GetComponentInChildren<View.UGUITutorialPopupGenericView>();

			if (popupView != null)
			{
				popupView.SetTitle("Tuto_Menu_Deck1_Title");
				popupView.SetText("Tuto_Menu_Deck1_Text");
				popupView.HasApprovalPopup = true;
				popupView.Completed.AddListener(OnWelcomeDone);
			}
		}

		void OnWelcomeDone()
		{
			GameObject tuto = GameObject.Instantiate(_tutorialDeckPanelPopup, Vector3.zero, Quaternion.identity);
			View.UGUITutorialPopupGenericView popupView = tuto.GetComponentInChildren<View.UGUITutorialPopupGenericView>();

			if (popupView != null)
			{
				popupView.SetTitle("Tuto_Menu_Deck2_Title");
				popupView.SetText("Tuto_Menu_Deck2_Text");
				popupView.HasApprovalPopup = true;
				popupView.Completed.AddListener(OnDeckPanelDone);
			}
		}

		void OnDeckPanelDone()
		{
			GameObject tuto = GameObject.Instantiate(_tutorialRemoveCardPopup, Vector3.zero, Quaternion.identity);
			// This step sets no HasApprovalPopup and is stored in a field, because it is finished
			// by a collection panel click rather than by an approval on the popup itself.
			_deckPanelTutorial = tuto.GetComponentInChildren<View.UGUITutorialPopupGenericView>();

			if (_deckPanelTutorial != null)
			{
				_deckPanelTutorial.SetTitle("Tuto_Menu_Deck3_Title");
				_deckPanelTutorial.SetText("Tuto_Menu_Deck3_Text");
				_deckPanelTutorial.Completed.AddListener(OnRemoveCardDone);
			}
		}

		/// <summary>
		/// Does nothing unless the third popup is open. OnRemoveCardDone is removed only after
		/// OnApprovalClicked runs, so a Completed event raised during that call still records the
		/// tutorial. The field is not cleared, so a later click calls OnApprovalClicked on the same
		/// view again.
		/// </summary>
		public void OnCollectionPanelClicked()
		{
			if (_deckPanelTutorial != null)
			{
				_deckPanelTutorial.OnApprovalClicked();
				_deckPanelTutorial.Completed.RemoveListener(OnRemoveCardDone);
			}
		}

		void OnRemoveCardDone()
		{
            ApplicationContextProxy.UserProfile.Tutorials.CompletedDeckBuildingFTUE = true;
            ApplicationContextProxy.UserProfile.ModifiedTutorial = true;
            // Runs on the helper's object, not this one, so the request keeps being tracked if
            // this object is destroyed.
            CoroutineHelper.Instance.StartCoroutine(UpdateTutorial());
		}
		#endregion

		#region Themed Deck Tuto

		public void ShowThemedDeckTutorial()
		{
			// No title or text is set here, so the popup shows whatever its prefab holds.
			GameObject tuto = UnityEngine.Object.Instantiate(_tutorialPopupThemedDecks, Vector3.zero, Quaternion.identity);
			View.UGUITutorialPopupGenericView popupView = tuto.GetComponentInChildren<View.UGUITutorialPopupGenericView>();

			if (popupView != null)
			{
				popupView.Completed.AddListener(ThemedDeckPopupClosed);
			}
		}

		private void ThemedDeckPopupClosed()
		{
            ApplicationContextProxy.UserProfile.Tutorials.CompletedThemedDeckIntroductionFTUE = true;
            ApplicationContextProxy.UserProfile.ModifiedTutorial = true;
            CoroutineHelper.Instance.StartCoroutine(UpdateTutorial());
		}

		/// <summary>
		/// Queues a profile SetTutorial request and then waits one frame at a time until the repo
		/// reports it completed. AllowCancelOnError lets the request be cancelled if it fails.
		/// </summary>
		private IEnumerator UpdateTutorial()
		{
			IServiceRequestFactory requestFactory = ServiceRequestFactory.CreateFactory(ProfileService.SetTutorial);

            BackendServiceRequestRepo backendServiceRequestRepo = ApplicationContextProxy.BackendServiceRequestRepo;
            int requestTutoId = backendServiceRequestRepo.QueueBackendServiceRequest(Localization.GetString("Service_Profile_SetTutorial"), requestFactory,
                                                     new BackendServiceRequestSettings() { AllowCancelOnError = true });
            while (!backendServiceRequestRepo.IsBackendServiceRequestCompleted(requestTutoId))
                yield return null;
		}
		#endregion

		#region Autofill Tuto

		public void ShowAutofillTutorial()
		{
			GameObject tuto = GameObject.Instantiate(_tutorialAutoFillPopup, Vector3.zero, Quaternion.identity);
			_autoFillView = tuto.GetComponentInChildren<View.UGUITutorialPopupGenericView>();

			if (_autoFillView != null)
			{
				_autoFillView.SetTitle("AutoFill_Tuto_Title");
				_autoFillView.SetText("AutoFill_Tuto_Text");
				// Auto-fill tutorial completes only through the deck manager's auto-fill event,
				// and only if a popup view was found.
				DeckManager.Instance.OnDeckAutoFilled.AddListener(OnAutoFill);
			}
		}

		void OnAutoFill()
		{
			// Unsubscribes first, so a later auto-fill does not close the popup or save the flag a
			// second time.
			DeckManager.Instance.OnDeckAutoFilled.RemoveListener(OnAutoFill);
			_autoFillView.OnApprovalClicked();
            ApplicationContextProxy.UserProfile.Tutorials.CompletedAutoFillTutorial = true;
            ApplicationContextProxy.UserProfile.ModifiedTutorial = true;
            CoroutineHelper.Instance.StartCoroutine(UpdateTutorial());
		}
		#endregion
	}
}
