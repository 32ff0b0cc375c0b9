/*
 * Shows short popup messages for turn and phase events. Each coroutine creates a popup from the
 * view factory and fills its text and subtext. It then fires the popup's Animator if it has one,
 * waits on CoroutineUtility.WaitForUserInput and destroys the popup. Callers yield on these
 * coroutines to block until the message is gone.
 */
using System.Collections;
using Lorrorio.Core;
using Lorrorio.Localization;

using PRIDEREN.Model;


using UnityEngine;

namespace PRIDEREN.View
{
	public class UGUIPlayerView : MonoBehaviour
	{

		/// <summary>
		/// Only the first positive counter is shown, in the order enrage, supercharge, legendary.
		/// The hand-full line is appended under it, or stands alone when no counter is positive.
		/// Example: enrage 0, supercharge 3 and hand full gives the supercharge text with 3, a
		/// newline, then the hand-full text.
		/// </summary>
		public IEnumerator DoAnimateBeginTurn(string text, int style, bool showHandIsFullText = false, int turnsToEnrage = 0, int turnsToSupercharge = 0, int turnsToLegendary = 0)
		{
			// The turn sound plays before the popup appears.
			SingletonBehaviour<GameSFXFactory>.Instance.PlayTurn();
			UGUIPopupView popup = SingletonBehaviour<UGUIViewFactory>.Instance.CreatePopupMessageView();

			popup.SetText(Localization.GetString(text));
			if(turnsToEnrage > 0)
			{
				string extraText = string.Format(Localization.GetString("GameScene_PopupMessage_TurnsToEnrage"), turnsToEnrage);
				if(showHandIsFullText)
				{
					extraText += "\n" + Localization.GetString("GameScene_PopupMessage_HandFull");
				}

				popup.SetSubText(extraText);
			}
			else if(turnsToSupercharge > 0)
			{
				string extraText = string.Format(Localization.GetString("GameScene_PopupMessage_TurnsToSupercharge"), turnsToSupercharge);
				if(showHandIsFullText)
				{
					extraText += "\n" + Localization.GetString("GameScene_PopupMessage_HandFull");
				}

				popup.SetSubText(extraText);
			}
			else if(turnsToLegendary > 0)
			{
				string extraText = string.Format(Localization.GetString("GameScene_PopupMessage_TurnstoLegendary"), turnsToLegendary);
				if(showHandIsFullText)
				{
					extraText += "\n" + Localization.GetString("GameScene_PopupMessage_HandFull");
					
				}
				
				popup.SetSubText(extraText);
			}
			else if(showHandIsFullText)
			{
				popup.SetSubText(Localization.GetString("GameScene_PopupMessage_HandFull"));
			}
			else
			{
				popup.SetSubText(string.Empty);
			}

			Animator animator = popup.GetComponent<Animator>();
			if(null != animator)
			{
				// The style integer is set before the trigger, so the animator already has it when
				// Play fires.
				animator.SetInteger("TurnSwitch", style);
				animator.SetTrigger("Play");
			}
			// Waits with a 1.25 second argument, longer than the 1.0 used by the other popups.
			yield return StartCoroutine(CoroutineUtility.WaitForUserInput(0, 1.25f));

			// The popup is destroyed only after the wait completes.
			Destroy(popup.gameObject);
		}

		public IEnumerator DoAnimateEnterPhase(Phase phase)
		{
			UGUIPopupView popup = SingletonBehaviour<UGUIViewFactory>.Instance.CreatePopupMessageView();

			// Shows the enum's name with " phase" added; this text is not localized.
			popup.SetText(string.Format("{0} phase", phase));
			popup.SetSubText(string.Empty);

			Animator animator = popup.GetComponent<Animator>();
			if(null != animator)
			{
				animator.SetTrigger("Play");
			}
			yield return StartCoroutine(CoroutineUtility.WaitForUserInput(0, 1.0f));
			
			Destroy(popup.gameObject);
		}

		public IEnumerator DoAnimateSwapsRemaining(int amount)
		{
			UGUIPopupView popup = SingletonBehaviour<UGUIViewFactory>.Instance.CreatePopupMessageView();

			// Amounts above 1 use the plural key and all others the singular. Example: 2 gives "2"
			// followed by the ExtraSwaps text.
			popup.SetText(string.Format("{0} {1}", amount, amount > 1 ? Localization.GetString("GameScene_PopupMessage_ExtraSwaps") : Localization.GetString("GameScene_PopupMessage_ExtraSwap")));
			popup.SetSubText(string.Empty);

			Animator animator = popup.GetComponent<Animator>();
			if(null != animator)
			{
				animator.SetTrigger("Play");
			}
			yield return StartCoroutine(CoroutineUtility.WaitForUserInput(0, 1.0f));
			
			Destroy(popup.gameObject);
		}

		public IEnumerator DoAnimateExtraSwap()
		{
			UGUIPopupView popup = SingletonBehaviour<UGUIViewFactory>.Instance.CreatePopupMessageView();
			
			// A fixed literal, not a localization key.
			popup.SetText("extra swap");
			popup.SetSubText(string.Empty);
			
			Animator animator = popup.GetComponent<Animator>();
			if(null != animator)
			{
				animator.SetTrigger("Play");
			}
			yield return StartCoroutine(CoroutineUtility.WaitForUserInput(0, 1.0f));
			
			Destroy(popup.gameObject);
		}

		public IEnumerator DoAnimateFizzle()
		{
			UGUIPopupView popup = SingletonBehaviour<UGUIViewFactory>.Instance.CreatePopupMessageView();
			
			popup.SetText("fizzle");
			popup.SetSubText(string.Empty);
			
			Animator animator = popup.GetComponent<Animator>();
			if(null != animator)
			{
				animator.SetTrigger("Play");
			}
			yield return StartCoroutine(CoroutineUtility.WaitForUserInput(0, 1.0f));
			
			Destroy(popup.gameObject);
		}

		public IEnumerator DoAnimateNoMoreMove()
		{
			UGUIPopupView popup = SingletonBehaviour<UGUIViewFactory>.Instance.CreatePopupMessageView();
			popup.SetText(Localization.GetString("GameScene_PopupMessage_NoMoreMoves"));
			popup.SetSubText(string.Empty);
			
			Animator animator = popup.GetComponent<Animator>();
			if(null != animator)
			{
				animator.SetTrigger("Play");
			}
			yield return StartCoroutine(CoroutineUtility.WaitForUserInput(0, 1.0f));
			
			Destroy(popup.gameObject);
		}
	}
}
