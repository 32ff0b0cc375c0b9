/*
 * Holds the state of one target selection: a status, flags for confirmation, cancellation and the
 * lack of a valid target, and four lists of chosen players, creatures, supports and cards. A
 * coroutine can yield on Wait until the status leaves Active, then read the lists and flags.
 * CopyFrom merges another request into this one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Model;

namespace PRIDEREN.Selectors
{
	[Serializable]
	public class SelectionRequest
	{
		private SelectionStatus _status;
		private bool _evaluateTarget;
		private bool _noValidTarget;
		private bool _confirmedCasting;
		private bool _canceled;

		private List<PlayerController> _players = new List<PlayerController> ();
		private List<Creature> _creatures = new List<Creature> ();
		private List<Support> _supports= new List<Support> ();
		private List<Card> _cards = new List<Card> ();

		public SelectionRequest ()
		{

		}

		public bool EvaluateTarget{ get { return _evaluateTarget; } set { _evaluateTarget = value; } }
		public bool NoValidTarget{ get { return _noValidTarget; } set { _noValidTarget = value; } }
		public bool ConfirmedCasting{ get { return _confirmedCasting; } set { _confirmedCasting = value; } }

		public SelectionStatus Status { get { return _status; } set { _status = value; } }
		public List<PlayerController> Players{get{return _players;}}
		public List<Creature> Creatures{get{return _creatures;}}
		public List<Support> Supports{get{return _supports;}}
		public List<Card> Cards{get{return _cards;}}
		/// <summary>
		/// Sums all four lists, so 2 cards plus 1 player gives 3.
		/// </summary>
		public int TotalTargets{ get { return _cards.Count + _supports.Count + _creatures.Count + _players.Count; } }
		public bool IsActive { get { return _status == SelectionStatus.Active; } }
		public bool Canceled { get { return _canceled; } set { _canceled = value; } }

		/// <summary>
		/// Appends the other request's targets after any already here, so copying twice duplicates
		/// entries; every flag and the status are overwritten.
		/// </summary>
		public void CopyFrom (SelectionRequest pSelectionRequest)
		{
			Cards.AddRange (pSelectionRequest.Cards);
			Creatures.AddRange (pSelectionRequest.Creatures);
			Supports.AddRange (pSelectionRequest.Supports);
			Players.AddRange (pSelectionRequest.Players);
			ConfirmedCasting = pSelectionRequest.ConfirmedCasting;
			Canceled = pSelectionRequest.Canceled;
			NoValidTarget = pSelectionRequest.NoValidTarget;
			Status = pSelectionRequest.Status;
			EvaluateTarget = pSelectionRequest.EvaluateTarget;
		}

		/// <summary>
		/// Yields one frame at a time while Status is Active and ends at once if it is not; other
		/// code must change Status to end the wait.
		/// </summary>
		public IEnumerator Wait ()
		{
			while (IsActive) {
				yield return null;
			}
		}
	}
}
