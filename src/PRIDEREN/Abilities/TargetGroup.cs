/*
 * Gathers the players, creatures, supports and cards targeted together, merges groups by appending
 * their lists, and gathers each member's EffectController so effects can reach the whole group;
 * each instance gets a sequential id shown in the debugger.
 */
using UnityEngine;
using System.Collections.Generic;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using PRIDEREN.Controller;
using System.Diagnostics;

namespace PRIDEREN.Abilities
{
	[DebuggerDisplay ("{DebuggerDisplay}")]
	public class TargetGroup
	{
		public TargetGroup ()
		{
			// Pre-increment makes the first group's id 1; the static counter is shared by every
			// instance.
			m_iId = ++m_iTotalId;
		}

		List<PlayerController> _players = new List<PlayerController> ();
		List<Creature> _creatures = new List<Creature> ();
		List<Support> _supports = new List<Support> ();

		List<Card> _cards = new List<Card> ();

		public List<PlayerController>		Players			{ get { return _players; } }
		public List<Creature>				Creatures		{ get { return _creatures; } }
		public List<Support>				Supports		{ get { return _supports; } }
		public List<Card>					Cards			{ get { return _cards; } }

		bool _direct;

		public bool							Direct			{ 
			get { return _direct; }
			set { _direct = value; }}

		/// <summary>
		/// Appends without removing duplicates, so a target in both groups appears twice; Direct
		/// becomes true if either group was direct.
		/// </summary>
		public void Add(TargetGroup targetGroup)
		{
			_players.AddRange (targetGroup._players);
			_creatures.AddRange (targetGroup._creatures);
			_supports.AddRange (targetGroup._supports);
			_cards.AddRange (targetGroup._cards);
			_direct = _direct || targetGroup._direct;
		}

		/// <summary>
		/// Direct keeps its value.
		/// </summary>
		public void Clear()
		{
			_players.Clear ();
			_creatures.Clear ();
			_supports.Clear ();
			_cards.Clear ();
		}

		public List<EffectController> GetEffectControllers ()
		{
			List<EffectController> controllers = new List<EffectController>();

			// Order is players, creatures, supports, cards; a member lacking an EffectController
			// adds null.
			for (int i = 0; i < _players.Count; i++)
				controllers.Add(_players [i].GetComponent<EffectController> ());
			for (int i = 0; i < _creatures.Count; i++)
				controllers.Add(_creatures [i].GetComponent<EffectController> ());
			for (int i = 0; i < _supports.Count; i++)
				controllers.Add(_supports [i].GetComponent<EffectController> ());
			for (int i = 0; i < _cards.Count; i++)
				controllers.Add(_cards [i].GetComponent<EffectController> ());

			return controllers;
		}

		int m_iId;
		static int m_iTotalId;

		public string DebuggerDisplay 
		{ 
			get 
			{
				return string.Format("id: {0}", m_iId);
			}
		}
	}
}
