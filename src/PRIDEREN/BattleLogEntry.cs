/*
 * Plain data containers for a battle log. A turn records its player, turn number, planeswalker
 * health and list of phases, and each phase holds its entries. Each entry describes one event by
 * its type, players, cards, mana gains, combat numbers and zone move.
 */
using System.Collections.Generic;
using System.Collections;
using PRIDEREN.Model;
using PRIDEREN.Data;
using UnityEngine;
using PRIDEREN.Effects;

namespace PRIDEREN
{
	public class BattleLogTurn
	{
        public Player Player;
        /// <summary>
        /// The lists and the mana dictionary start empty, so entries can be appended without a null
        /// check.
        /// </summary>
        public List<BattleLogPhase> Phases= new List<BattleLogPhase>();
		public int PlaneswalkerHealth;
        public int Turn;
	}

	public class BattleLogPhase
	{
		public Phase Phase;
        public List<BattleLogEntry> Entries= new List<BattleLogEntry>();
	}

	public class BattleLogEntry
	{
	    public BattleLogEntryType EntryType;
	    public Player SourcePlayer;
		public Player TargetPlayer;
		public int PlaneswalkerManaGain;
		public Dictionary<ManaColor, int> ManaGains= new Dictionary<ManaColor, int>();
        public Card SourceCard;
        public Card TargetCard;
		public int TargetHealed;
		public int TargetDamage;
		public int AttackerDamage;
		public int AttackerPower;
		public int AttackerToughness;
        public EvergreenType AttackerEvergreen= EvergreenType.Attacker;
		public int BlockerDamage;
		public int BlockerPower;
		public int BlockerToughness;
        public EvergreenType BlockerEvergreen= EvergreenType.Attacker;
		public int AttackedPlaneswalkerHealth;
        public int Stack= 1;
		public int AbilityIndex;
		public LocationType SourceLocation;
		public LocationType DestinationLocation;
	}
}
