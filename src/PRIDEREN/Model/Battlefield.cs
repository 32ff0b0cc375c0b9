/*
 * Keeps a battlefield's cards in two child CardStacks, one for creatures and one for supports,
 * which Awake creates. Whenever a card enters either stack, an ActivatedAbility component is
 * created for each of its activated abilities. Cast spells get their ActivatedAbility components
 * on this object instead, and those are tracked in a separate list. Query methods split the
 * creatures into defenders, reachers, vigilants and attackers, and ReorderCreatures uses these
 * groups to set display order. ProcessAttack turns one attack, blocked or not, into a list of
 * DamageResult entries and starts the matching VFX coroutines.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
	public class Battlefield : CoreMonoBehaviour
	{
		#region Fields

		/// <summary>
		/// Both stacks stay null until Awake runs, so no Add or Get method may be called before
		/// then.
		/// </summary>
		private CardStack _creatures;
		private CardStack _supports;

		/// <summary>
		/// Holds only the components made by OnAbilityCast, which sit on this GameObject;
		/// UpdateActivatedAbilities puts its components on the card and does not add them here.
		/// </summary>
		private List<ActivatedAbility> _spellActivatedAbilities;
		#endregion


		#region Properties
		public CardStack Creatures{ get{ return _creatures; } }
		public CardStack Supports{ get{ return _supports; } }

		public List<ActivatedAbility> SpellActivatedAbilities { get { return _spellActivatedAbilities; } }
		#endregion

		#region CoreMonoBehaviour

		private void Awake()
		{
			_creatures = CreateCardStack("Creatures");
			_supports = CreateCardStack("Supports");

			// Both stacks share one handler, so a card entering either stack gets its activated
			// abilities created.
			_creatures.OnCardAdded.AddListener(OnCardAdded);
			_supports.OnCardAdded.AddListener(OnCardAdded);

			_spellActivatedAbilities = new List<ActivatedAbility>();
		}
		#endregion

		#region Public Methods

		public void AddCreature(Creature creature)
		{
			// Location is set before AddCard because UpdateActivatedAbilities, reached through
			// OnCardAdded, compares Card.Location against each ability's SourceLocation.
			creature.Card.Location = LocationType.Battlefield;

			_creatures.AddCard(creature.Card, StackPosition.Last);
		}

		public void AddCreature(Card card)
		{
			card.Location = LocationType.Battlefield;

			_creatures.AddCard(card, StackPosition.Last);
		}

		public void AddSupport(Card card)
		{
			card.Location = LocationType.Battlefield;

			_supports.AddCard(card, StackPosition.Last);
		}

		public List<Card> GetCards()
		{
			List<Card> cards = new List<Card>();

			// Creatures come first in the combined list, then supports.
			cards.AddRange(_creatures.GetCards());
			cards.AddRange(_supports.GetCards());

			return cards;
		}

		public List<Creature> GetCreatures()
		{
			return _creatures.GetChildComponents<Creature>();
		}

		public List<Support> GetSupports()
		{
			return _supports.GetChildComponents<Support>();
		}

		public Creature FindCreature(string id)
		{
			Card card = _creatures.FindCard(id);
			if (null == card) {
				return null;
			}

			return card.GetComponent<Creature>();
		}


		/// <summary>
		/// Filters a fresh list in place; the i-- after RemoveAt keeps the index on the item that
		/// shifted down, so with [A,B,C] and B removed at i=1, C is still checked at i=1.
		/// </summary>
		public List<Creature> GetDefenders()
		{
			List<Creature> creatures = GetCreatures();
			for (int i = 0; i < creatures.Count; i++) {
				Creature creature = creatures[i];
				if (!creature.HasAnyEvergreens(new List<EvergreenType> { EvergreenType.Defender }))
				{
					creatures.RemoveAt(i--);
				}
			}

			return creatures;
		}

		/// <summary>
		/// A creature with both Reach and Defender counts only as a defender.
		/// </summary>
		public List<Creature> GetReachers()
		{
			List<Creature> creatures = GetCreatures();
			for (int i = 0; i < creatures.Count; i++) {
				Creature creature = creatures[i];
				if (!(creature.HasAnyEvergreens(new List<EvergreenType> { EvergreenType.Reach }) && !creature.HasAnyEvergreens(new List<EvergreenType> { EvergreenType.Defender })))
				{
					creatures.RemoveAt(i--);
				}
			}

			return creatures;
		}

		/// <summary>
		/// Vigilance counts only without Defender or Reach, so each creature ends up in exactly one
		/// of the four groups defender, reacher, vigilant and attacker.
		/// </summary>
		public List<Creature> GetVigilance()
		{
			List<Creature> creatures = GetCreatures();
			for (int i = 0; i < creatures.Count; i++)
			{
				Creature creature = creatures[i];
				if (!(creature.HasAnyEvergreens(new List<EvergreenType> { EvergreenType.Vigilance }) 
					&& !creature.HasAnyEvergreens(new List<EvergreenType> { EvergreenType.Defender, EvergreenType.Reach })))
				{
					creatures.RemoveAt(i--);
				}
			}

			return creatures;
		}

		/// <summary>
		/// Attackers are the creatures that have none of Defender, Reach or Vigilance.
		/// </summary>
		public List<Creature> GetAttackers()
		{
			List<Creature> creatures = GetCreatures();
			for (int i = 0; i < creatures.Count; i++)
			{
				Creature creature = creatures[i];
				if (creature.HasAnyEvergreens(new List<EvergreenType> { EvergreenType.Defender, EvergreenType.Reach, EvergreenType.Vigilance }))
				{
					creatures.RemoveAt(i--);
				}
			}

			return creatures;
		}

		public List<Creature> GetBerserkers() {
			List<Creature> creatures = GetCreatures();
			for (int i = 0; i < creatures.Count; i++) {
				if(!creatures[i].IsBerserkerActive) {
					creatures.RemoveAt(i--);
				}
			}

			return creatures;
		}

		public void AddSpellActivatedAbilities(ActivatedAbility ability) {
			_spellActivatedAbilities.Add(ability);
		}

		public void RemoveSpellActivatedAbilities(ActivatedAbility ability) {
			_spellActivatedAbilities.Remove( ability );

			// Besides leaving the list, the component is also destroyed, so the caller must not
			// reuse it.
			Destroy(ability);
		}


		#endregion

		/// <summary>
		/// Builds the creature order as the groups defenders, reachers, vigilants, attackers, each
		/// sorted by ascending Age. For example, an attacker aged 1, a defender aged 3 and a
		/// reacher aged 2 come out as defender, reacher, attacker. List.Sort is not stable, so
		/// equal ages can come out in either order.
		/// </summary>
		public List<Creature> ReorderCreatures()
		{
			List<Creature> creatures = new List<Creature>();
			List<Creature> defenders = GetDefenders();
			defenders.Sort(delegate (Creature x, Creature y) { return x.Age.CompareTo(y.Age); });
			creatures.AddRange(defenders);

			List<Creature> reachers = GetReachers();
			reachers.Sort(delegate (Creature x, Creature y) { return x.Age.CompareTo(y.Age); });
			creatures.AddRange(reachers);

			List<Creature> vigilants = GetVigilance();
			vigilants.Sort(delegate (Creature x, Creature y) { return x.Age.CompareTo(y.Age); });
			creatures.AddRange(vigilants);

			List<Creature> attackers = GetAttackers();
			attackers.Sort(delegate (Creature x, Creature y) { return x.Age.CompareTo(y.Age); });
			creatures.AddRange(attackers);

			for (int i = 0; i < creatures.Count; i++) {
				// The returned order also becomes the sibling order of the creatures' transforms.
				creatures[i].transform.SetSiblingIndex(i);
			}

			return creatures;
		}


		public void UntapCreatures()
		{
			List<Creature> creatures = GetCreatures();
			for (int i = 0; i < creatures.Count; i++)
			{
				creatures[i].Untap();
			}
		}

		public void HealCreatures() {
			List<Creature> creatures = GetCreatures();
			for (int i = 0; i < creatures.Count; i++) {
				creatures[i].Heal();
			}
		}

		public void ResetCombatFlags()
		{
			// The j loop covers every round only when CombatRound's values run from 0 to Length-1.
			int numRounds = Enum.GetValues(typeof(CombatRound)).Length;

			List<Creature> creatures = GetCreatures();
			for (int i = 0; i < creatures.Count; i++)
			{
				for (int j = 0; j < numRounds; j++)
					creatures[i].SetDidAttackDuringRound((CombatRound)j, false);
			}
		}


		public void RemoveSummonedThisTurnFlag() {
			List<Creature> creatures = GetCreatures();
			for (int i = 0; i < creatures.Count; i++) {
				creatures[i].SummonedThisTurn = false;
			}
		}

		/// <summary>
		/// When attackingCreature is null, an error is logged and a result with an empty Damage
		/// list is returned. Otherwise each DamageResult built with only an amount is the share not
		/// absorbed by a blocker, and with no blocker it is the whole damage. When isRetaliation is
		/// true, the trample branches are skipped.
		/// </summary>
		public AttackResult ProcessAttack(Creature attackingCreature, Creature blockingCreature, Player attacker, Player defender, bool isRetaliation = false)
		{
			AttackResult result = new AttackResult();
			result.Damage = new List<DamageResult>();

			result.Attacker = attackingCreature;
			if (null == attackingCreature) {
				Debug.LogError("[Player] attackingCreature is null");
				return result;
			}

			// When the toughness flag is active, the attack deals CurrentToughness damage instead
			// of CurrentPower.
			int damage = attackingCreature.IsAssignDamageFromToughnessActive ? attackingCreature.CurrentToughness : attackingCreature.CurrentPower;

			VFXFactory vfxFactory = VFXFactory.Instance;

			if (null != blockingCreature)
			{
				if(attackingCreature.IsDeathtouchActive && attackingCreature.CurrentPower > 0) {
					vfxFactory.StartCoroutine( vfxFactory.CreateDeathtouchAction(attackingCreature.Card, 0) );

					// Under deathtouch, one point is treated as enough for the blocker. With
					// damage 4, the blocker entry gets the blocker's full CurrentToughness and 3
					// carries over.
					if(!isRetaliation && attackingCreature.IsTrampleActive && attackingCreature.CurrentPower > 1) {
						int blockerDamage = blockingCreature.CurrentToughness;
						result.Damage.Add( new DamageResult(blockingCreature, blockerDamage) );

						int remainder = damage - 1;
						result.Damage.Add( new DamageResult(remainder) );

						vfxFactory.StartCoroutine( vfxFactory.CreateTrampleAction(attackingCreature.Card, 0.3f) );
					} else {
						// The bool form of DamageResult marks the blocker without a damage amount.
						result.Damage.Add( new DamageResult(blockingCreature, true) );
					}
				}
				else if(!isRetaliation && attackingCreature.IsTrampleActive && attackingCreature.CurrentPower - blockingCreature.CurrentToughness > 0) {
					// Trample splits the damage. With damage 5 against toughness 2, the blocker
					// takes 2 and 3 carries over. The condition checks CurrentPower, while the
					// split uses damage.
					int blockerDamage = Mathf.Min(damage, blockingCreature.CurrentToughness);
					result.Damage.Add( new DamageResult(blockingCreature, blockerDamage) );

					int remainder = damage - blockerDamage;
					result.Damage.Add( new DamageResult(remainder) );

					vfxFactory.StartCoroutine( vfxFactory.CreateTrampleAction(attackingCreature.Card, 0f) );
				} else {
					// This branch only chooses the VFX; in every case the blocker takes the full
					// damage on the next lines.
					if( (blockingCreature.IsFlyingActive) &&
						(attackingCreature.IsReachActive || attackingCreature.IsFlyingActive) ){
						if(attackingCreature.IsReachActive) {
							vfxFactory.StartCoroutine( vfxFactory.CreateReachAction(attackingCreature.Card, 0) );
						} else {
							vfxFactory.StartCoroutine( vfxFactory.CreateRegenerateAction(attackingCreature.Card, 0) );
						}
					} else if(attackingCreature.IsDoubleStrikeActive) {
						vfxFactory.StartCoroutine(vfxFactory.CreateDoubleStrikeAction(attackingCreature.Card, 0));
					}
					else if(attackingCreature.IsFirstStrikeActive) {
						vfxFactory.StartCoroutine( vfxFactory.CreateFirstStrikeAction(attackingCreature.Card, 0) );
					}

					result.Damage.Add( new DamageResult(blockingCreature, damage) );
				}
			}
			else
			{
				result.Damage.Add( new DamageResult(damage) );
			}

			return result;
		}

		public List<Creature> GetDestroyedCreatures() {
			List<Creature> result = new List<Creature>();

			List<Model.Card> cards = Creatures.GetCards();
			for(int i=0; i<cards.Count; i++) {
				Creature creature = cards[i].GetComponent<Creature>();
				// Cards without a Creature component are skipped.
				if(null != creature && creature.IsDestroyed) {
					result.Add( creature );
				}
			}

			return result;
		}

		/// <summary>
		/// Runs the same scan as GetDestroyedCreatures and returns true when at least one creature
		/// is destroyed.
		/// </summary>
		public bool HasCreatureToDiscard() {
			List<Creature> result = new List<Creature>();
			
			List<Model.Card> cards = Creatures.GetCards();
			for(int i=0; i<cards.Count; i++) {
				Creature creature = cards[i].GetComponent<Creature>();
				if(null != creature && creature.IsDestroyed) {
					result.Add( creature );
				}
			}
			
			return result.Count > 0;
		}
		#region Helpers

		private CardStack CreateCardStack(string name)
		{
			GameObject cardStackObj = new GameObject(name);
			// The new stack becomes a child at this object's local origin with no rotation.
			cardStackObj.transform.SetParent(transform);
			cardStackObj.transform.localPosition = Vector3.zero;
			cardStackObj.transform.localRotation = Quaternion.identity;

			CardStack cardStack = cardStackObj.AddComponent<CardStack>();

			return cardStack;
		}

		private void OnCardAdded(Card card)
		{
			// Charmed creatures get no activated abilities when they arrive. Any card with
			// IsCreature set must carry a Creature component, or this line throws.
			if(card.IsCreature && card.GetComponent<Creature>().HasCharmed) {
				return;
			}

			UpdateActivatedAbilities(card);
		}


		/// see if we need to create multiple activated abilities
		/// e.g. Z5 means we need to create 5 ActivatedAbilities for it
		private int GetGemsToActivate(Ability pAbility) {
			// Tries Filter.Power first and then ConvertedCost, returning 0 when neither gives a
			// count.
			int numGemsToActivate = 0;
			AbilityEventData eventData = new AbilityEventData(); 
			eventData.SourceController = pAbility.Controller; 
			eventData.SourceCard = pAbility.Card;
			
			numGemsToActivate = pAbility.Data.Filter.Power.GetValue(eventData); 
			/// this might be z5 etc. in which case, calculate the CMC
			if(numGemsToActivate == 0) {
				ComparisonValue convertedCost = pAbility.Data.Filter.ConvertedCost;
				if(null != convertedCost) {
					numGemsToActivate = convertedCost.GetValue(eventData);
					/// if it's a ZV ability, then set a special value indicating that this ability
					/// can be activated with any number of permanents (not limited to CMC value)
					if(numGemsToActivate == 0 && null != convertedCost.VariableCountData)
						numGemsToActivate = -1;
				}
			}
			return numGemsToActivate;
		}

		/// <summary>
		/// Takes each activated ability whose card is at its SourceLocation, or on the Battlefield
		/// when SourceLocation is Null. A count of 5 from GetGemsToActivate adds five
		/// ActivatedAbility components to the ability's GameObject, and a count of 0 or -1 adds
		/// one.
		/// </summary>
		public List<ActivatedAbility> UpdateActivatedAbilities(Card card) {
			Ability[] abilities = card.GetComponents<Ability>();
			List<ActivatedAbility> retVal = new List<ActivatedAbility>();
			for(int i=0; i<abilities.Length; i++) {
				if(abilities[i].Data.TriggerType == TriggerType.Activated) {
					if(abilities[i].Card.Location == abilities[i].Data.SourceLocation || (abilities[i].Card.Location == LocationType.Battlefield  && abilities[i].Data.SourceLocation == LocationType.Null)) { //battlefield activated abilities
						int numGemsToActivate = GetGemsToActivate(abilities[i]);
						// A -1 (variable-count) result creates a single ability, as OnAbilityCast
						// does.
						if(numGemsToActivate > 0) {
							for(int cnt=0; cnt<numGemsToActivate; cnt++) {
								ActivatedAbility activatedAbility = abilities[i].gameObject.AddComponent<ActivatedAbility>();
								activatedAbility.Ability = abilities[i];
								retVal.Add(activatedAbility);
							}
						}
						else {
							ActivatedAbility activatedAbility = abilities[i].gameObject.AddComponent<ActivatedAbility>();
							activatedAbility.Ability = abilities[i];
							retVal.Add(activatedAbility);
						}
					}
				} 
			}

			return retVal;
		}

		/// <summary>
		/// Unlike UpdateActivatedAbilities, there is no location check here. The components go on
		/// the Battlefield's own GameObject and are registered in the spell list, so
		/// RemoveSpellActivatedAbilities can later destroy them.
		/// </summary>
		public List<ActivatedAbility> OnAbilityCast(Ability[] abilities) {
			List<ActivatedAbility> retVal = new List<ActivatedAbility>();
			for(int i=0; i<abilities.Length; i++) {
				if(abilities[i].Data.TriggerType == TriggerType.Activated) {
					int numGemsToActivate = GetGemsToActivate(abilities[i]);
					if(numGemsToActivate > 0) {
						for(int cnt=0; cnt<numGemsToActivate; cnt++) {
							ActivatedAbility activatedAbility = gameObject.AddComponent<ActivatedAbility>();
							activatedAbility.Ability = abilities[i];
							AddSpellActivatedAbilities(activatedAbility);
							retVal.Add(activatedAbility);
						}
					}
					else {
						ActivatedAbility activatedAbility = gameObject.AddComponent<ActivatedAbility>();
						activatedAbility.Ability = abilities[i];
						AddSpellActivatedAbilities(activatedAbility);
						retVal.Add(activatedAbility);
					}
				} 
			}
			
			return retVal;
		}

		public List<ActivatedAbility> OnAbilityCast(Ability ability) {
			Ability[] abilities = new Ability[]{ability};
			return OnAbilityCast(abilities);
		}
		#endregion

		#region static
		/// <summary>
		/// Creates a new root GameObject; adding the component runs Awake, which sets up the
		/// stacks.
		/// </summary>
		public static Battlefield Create()
		{
			GameObject battlefieldObj = new GameObject("Battlefield");
			return battlefieldObj.AddComponent<Battlefield>();
		}
		#endregion
	}
}
