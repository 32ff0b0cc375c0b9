/*
 * Shows tutorial popups about event decks and invalid deck transfers. Each show instantiates a
 * prefab, sets localized title and text keys on its generic view and blocks the main menu. Its
 * Completed callback records a contextual tutorial key on the profile, sets ModifiedTutorial,
 * unblocks the menu and runs UpdateTutorial on the shared coroutine helper to send the change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Service;
using PRIDEREN.View;
using UnityEngine;

public class PrefightTutorial : MonoBehaviour
{
	[SerializeField]
	private GameObject _genericTutorialMessage;

	[SerializeField]
	private GameObject _transferTutorialPrefab;

	private MainMenuContext _mainMenuContext;

	/// <summary>
	/// Raised only when the deck-assign popup is dismissed; it is null with no subscribers, hence
	/// the check before invoking it.
	/// </summary>
	public static event Action OnFirstEventDeckDismissed;

	private void Awake()
	{
		// May be null when the scene has no menu context; every use checks it first.
		_mainMenuContext = FindObjectOfType<MainMenuContext>();
	}

	public void ShowFirstEventDeckTutorial()
	{
		GameObject genericTutorialPopup = Instantiate(_genericTutorialMessage);
		UGUITutorialPopupGenericView genericTutorialView = genericTutorialPopup.GetComponentInChildren<UGUITutorialPopupGenericView>();
		if (genericTutorialView != null)
		{
			genericTutorialView.SetTitle("Tuto_DeckSlot_EventDeckTransfer_Title", null);
			genericTutorialView.SetText("Tuto_DeckSlot_EventDeckTransfer_Text", null);
			genericTutorialView.HasApprovalPopup = true;
			genericTutorialView.Completed.AddListener(FirstEventDeckDismissed);
			if (_mainMenuContext != null)
			{
				_mainMenuContext.SetMainMenuInteractable(false, null);
			}
		}
	}

	private void FirstEventDeckDismissed()
	{
		ApplicationContextProxy.UserProfile.Tutorials.CompletedContextualTutorials.Add("FirstEventDeck");
		ApplicationContextProxy.UserProfile.ModifiedTutorial = true;
		if (_mainMenuContext != null)
		{
			_mainMenuContext.SetMainMenuInteractable(true, null);
		}
		SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(UpdateTutorial());
	}

	public void ShowFirstDeckAssignTutorial()
	{
		GameObject genericTutorialPopup = Instantiate(_genericTutorialMessage);
		UGUITutorialPopupGenericView genericTutorialView = genericTutorialPopup.GetComponentInChildren<UGUITutorialPopupGenericView>();
		if (genericTutorialView != null)
		{
			genericTutorialView.SetTitle("Tuto_DeckSlot_EventDeck_Title", null);
			genericTutorialView.SetText("Tuto_DeckSlot_EventDeck_Text", null);
			genericTutorialView.HasApprovalPopup = true;
			genericTutorialView.Completed.AddListener(FirstEventDeckAssignDismissed);
			if (_mainMenuContext != null)
			{
				_mainMenuContext.SetMainMenuInteractable(false, null);
			}
		}
	}

	private void FirstEventDeckAssignDismissed()
	{
		ApplicationContextProxy.UserProfile.Tutorials.CompletedContextualTutorials.Add("FirstEventDeckAssign");
		ApplicationContextProxy.UserProfile.ModifiedTutorial = true;
		if (_mainMenuContext != null)
		{
			_mainMenuContext.SetMainMenuInteractable(true, null);
		}
		if (OnFirstEventDeckDismissed != null)
		{
			OnFirstEventDeckDismissed();
		}
		SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(UpdateTutorial());
	}

	public void ShowInvalidTransferTutorial(Action onDismiss)
	{
		GameObject tutorialPopup = Instantiate(_transferTutorialPrefab);
		UGUITutorialPopupGenericView genericTutorialView = tutorialPopup.GetComponentInChildren<UGUITutorialPopupGenericView>();
		// The menu is blocked before the view is checked, so it is blocked even when the popup has
		// no generic view.
		if (_mainMenuContext != null)
		{
			_mainMenuContext.SetMainMenuInteractable(false, null);
		}
		if (genericTutorialView != null)
		{
			genericTutorialView.SetTitle("General_DeckSelect_Invalid_Title", null);
			genericTutorialView.SetText("General_Tuto_Transfer", null);
			genericTutorialView.HasApprovalPopup = true;
			genericTutorialView.Completed.AddListener(delegate
			{
				OnShowInvalidTransferDismissed(onDismiss, tutorialPopup);
			});
		}
	}

	/// <summary>
	/// Static, receiving the popup and callback through the closure, so it looks up the menu
	/// context again instead of using the field. The caller's onDismiss runs after the menu is
	/// interactable again.
	/// </summary>
	private static void OnShowInvalidTransferDismissed(Action ondismiss, GameObject toDestroy)
	{
		ApplicationContextProxy.UserProfile.Tutorials.CompletedContextualTutorials.Add("FirstInvalidTranfer");
		ApplicationContextProxy.UserProfile.ModifiedTutorial = true;
		Destroy(toDestroy);
		MainMenuContext mainMenuContext = FindObjectOfType<MainMenuContext>();
		if (mainMenuContext != null)
		{
			mainMenuContext.SetMainMenuInteractable(true, null);
		}
		if (ondismiss != null)
		{
			ondismiss();
		}
		SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(UpdateTutorial());
	}

	/// <summary>
	/// Steps the service enumerator once per frame while its status stays Active, and stops when
	/// the sequence ends or leaves that state.
	/// </summary>
	private static IEnumerator UpdateTutorial()
	{
		IEnumerator<IServiceRequestStatus> request = ProfileService.SetTutorial();
		while (request.MoveNext() && request.Current.State == ServiceRequestStatusState.Active)
		{
			yield return null;
		}
	}
}
