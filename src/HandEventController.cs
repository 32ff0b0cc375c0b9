/*
 * Decides what happens when the player finishes dragging a hand panel: it measures how far the
 * target moved sideways from its starting position and either starts the open-hand tutorial step
 * or closes the hand. Update samples the primary mouse button every frame so OnDragPanelStart
 * shows the dragging indicator only while that button is held.
 */
using System.Collections;
using Lorrorio.Core;
using Lorrorio.UI;
using PRIDEREN.Context;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using UnityEngine;

public class HandEventController : MonoBehaviour
{
	[SerializeField]
	private UIDragToControlTweenSwitch _tweenControlSwitch;

	[SerializeField]
	private Transform _target;

	[SerializeField]
	private GameObject m_pDragging;

	/// <summary>
	/// The target's local position is captured once in Awake, and drag distance is measured from
	/// it.
	/// </summary>
	private Vector3 _origin;

	private bool m_bIsInputDown;

	public void Awake()
	{
		if (this._target != null)
		{
			this._origin = this._target.localPosition;
		}
	}

	public void Update()
	{
		if (Input.GetMouseButton(0))
		{
			this.m_bIsInputDown = true;
		}
		else
		{
			this.m_bIsInputDown = false;
		}
	}

	public void OnDragPanelComplete(bool playerHand)
	{
		if (this._tweenControlSwitch != null && this._target != null)
		{
			// Only the x offset counts. With an origin x of 0 and a release at x -350, the
			// distance is 350, which passes the 300 threshold. Opening then also needs inverted
			// control for the player's hand or normal control for the opponent's.
			float dragDistance = Mathf.Abs(this._origin.x - this._target.localPosition.x);
			if ((this._tweenControlSwitch.CurrentControl.Inverse && dragDistance > 300f && playerHand) || (!this._tweenControlSwitch.CurrentControl.Inverse && dragDistance > 300f && !playerHand))
			{
				base.StartCoroutine(this.OnShowOpenHand(playerHand));
			}
			else if (dragDistance < 10f)
			{
				base.StartCoroutine(this.OnCloseHand(playerHand));
			}
			// The indicator is cleared right away, even if a coroutine started above clears it
			// again later.
			this.SetIsDragging(false);
		}
	}

	public void OnDragPanelStart()
	{
		if (this.m_bIsInputDown)
		{
			this.SetIsDragging(true);
		}
		else
		{
			this.SetIsDragging(false);
		}
		EffectController.ShowEffectHelpPopup(false, null, null);
	}

	private IEnumerator OnShowOpenHand(bool playerHand)
	{
		CoreTask task = CoreTask.Wrap(TutorialController.Instance.OnShowingHandTutorialEvent(playerHand));
		if (task.Prime())
		{
			yield return base.StartCoroutine(task);
		}
		this.SetIsDragging(false);
		yield break;
	}

	private IEnumerator OnCloseHand(bool playerHand)
	{
		this.SetIsDragging(false);
		if (TutorialController.Instance != null)
		{
			CoreTask task = CoreTask.Wrap(TutorialController.Instance.OnClosingHandTutorialEvent(playerHand));
			if (task.Prime())
			{
				yield return base.StartCoroutine(task);
			}
		}
		// After any tutorial step, the player's hand tab on the left card hand view is hidden.
		if (playerHand && GameContext.Instance != null && GameContext.Instance.GetLeftCardHandView() != null)
		{
			GameContext.Instance.GetLeftCardHandView().SetVisibleTab(LocationType.Hand, false);
		}
		yield break;
	}

	protected void SetIsDragging(bool bDragging)
	{
		if (this.m_pDragging != null)
		{
			this.m_pDragging.SetActive(bDragging);
		}
	}
}
