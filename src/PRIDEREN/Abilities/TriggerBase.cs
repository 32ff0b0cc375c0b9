/*
 * Defines the abstract base for trigger resolvers, plus an attribute that ties a resolver class to
 * a TriggerType. Callers use the public Check, which applies the filter's control rule, dispatches
 * to the subclass's CheckThis or CheckAny by source type, and finally runs the ability's
 * conditions. GetDescription dispatches the same way to build rules text. Subclasses share helper
 * filters for controllers and cards, and a lazily fetched game controller.
 */
using UnityEngine;
using PRIDEREN.Conditions;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Effects;


namespace PRIDEREN.Abilities
{
	/// <summary>
	/// TriggerResolverAttribute class defines a trigger data can be resolved.
	/// </summary>
	public class TriggerResolverAttribute : System.Attribute
	{
		private TriggerType _type;

		public TriggerResolverAttribute(TriggerType type)
		{
			_type = type;
		}

		public TriggerType type 
		{
			get { return _type; }
		}
	}

	/// <summary>
	/// TriggerBase class defines a trigger data and a method to resolve it.
	/// </summary>
	public abstract class TriggerBase
	{
		/// <summary>
		/// Red rich-text marker that descriptions return for trigger setups that should not occur,
		/// as StaticTrigger does for its any-card form.
		/// </summary>
		protected const string kLogicErrorString = "<color=red>L_ERR</color>";

		private GameController _gameController;

		protected abstract bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData);
		protected abstract bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData);
		protected abstract string GetDescriptionThis(CardData card, AbilityData abilityData);
		protected abstract string GetDescriptionAny(CardData card, AbilityData abilityData);

		protected TriggerBase()
		{
		}

		/// <summary>
		/// Read from GameController.Instance on first use and cached; it is read again only while
		/// the cached value is still null.
		/// </summary>
		protected GameController gameController
		{
			get
			{
				if (null == _gameController)
				{
					_gameController = GameController.Instance;
				}
				
				return _gameController;
			}
		}

		/// <summary>
		/// Applies the same control rule as Check, but to explicit controllers. Control needs both
		/// to be the same player and DontControl needs them to differ. A null filter or any other
		/// control type passes.
		/// </summary>
		protected bool ControllerMatchesFilter(PlayerController pTriggerController, PlayerController pSourceController, FilterData pFilterData)
		{
			if (pFilterData != null)
			{
				if (pFilterData.ControlType == ControlType.Control)
				{
					if (pTriggerController != pSourceController)
					{
						return false;
					}
				}
				else if (pFilterData.ControlType == ControlType.DontControl)
				{
					if (pTriggerController == pSourceController)
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Tests a card against each part of a filter and returns false at the first part that
		/// fails. The stat, buffed, historic, auto-cast and ready-to-cast checks run only when the
		/// card has a Stats component. The mana-colour check runs only when it has a Mana
		/// component. Type, subtype, evergreen and tag filters are skipped when null or empty.
		/// </summary>
		protected bool CardMatchesFilter(Model.Card pCard, FilterData pFilterData, AbilityEventData pAbilityEventData = null)
		{
			Stats stats = pCard.GetComponent<Stats>();
			if (stats != null)
			{
				// UseBaseStatsComparison picks the base values; otherwise the current values are
				// compared.
				int nToughnessCompare = pFilterData.UseBaseStatsComparison ? stats.BaseToughness : stats.CurrentToughness;
				int nPowerCompare = pFilterData.UseBaseStatsComparison ? stats.BasePower : stats.CurrentPower;

				if (!pFilterData.Toughness.Check(nToughnessCompare)) return false;
				if (!pFilterData.Power.Check(nPowerCompare, pAbilityEventData)) return false;
				
				if (!pCard.SatisfiesFilter(pFilterData.BuffedFilterType)) return false;
				if (!pCard.SatisfiesFilter(pFilterData.HistoricFilterType)) return false;
				if (!pCard.SatisfiesFilter(pFilterData.AutoCastFilterType)) return false;
				if (!pCard.SatisfiesFilter(pFilterData.ReadyToCastFilterType)) return false;
			}

			Mana mana = pCard.GetComponent<Mana>();
			if (mana != null)
			{
				if (!mana.ContainsAnyColor(pFilterData.ManaColorFilter.ManaColors, pFilterData.ManaColorFilter.Operator))
					return false;
			}

			if (pFilterData.CardTypeFilter != null && pFilterData.CardTypeFilter.CardTypes.Count > 0 &&
				!pCard.SatisfiesFilter(pFilterData.CardTypeFilter))
				return false;

			if (pFilterData.CardSubTypeFilter != null && pFilterData.CardSubTypeFilter.CardSubTypes.Count > 0 &&
				!pCard.SatisfiesFilter(pFilterData.CardSubTypeFilter)) 
				return false;

			if (pFilterData.EvergreenTypeFilter != null && pFilterData.EvergreenTypeFilter.EvergreenTypes.Count > 0 &&
			    !pCard.SatisfiesFilter(pFilterData.EvergreenTypeFilter))
				return false;
			
			if (pFilterData.CardTagFilter != null && pFilterData.CardTagFilter.Tags.Count > 0 &&
				!pCard.SatisfiesFilter(pFilterData.CardTagFilter)) 
				return false;

			if (pFilterData.NumberOfReinforcements != null)
			{
				// A card can carry several Reinforced components; their counts are summed, so
				// counts of 2 and 1 are compared as 3.
				int reinforceCount = 0;
				Reinforced[] reinforced = pCard.GetComponents<Reinforced>();
				for (int i = 0; i < reinforced.Length; i++)
				{
					reinforceCount += reinforced[i].ReinforceCount;
				}
				if (!pFilterData.NumberOfReinforcements.Check(reinforceCount))
                    return false;
			}

			return true;
		}

		/// <summary>
		/// Check the trigger is matched with given ability event data.
		/// </summary>
		/// <param name="abilityEventData">Ability event data.</param>
		public bool Check(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			// The control rule runs before the subclass check, so a mismatch rejects the event
			// without calling CheckThis or CheckAny.
			if (abilityData.Filter != null)
			{
				switch (abilityData.Filter.ControlType)
				{
					case ControlType.Control:
						if (abilityEventData.SourceController != abilityEventData.TriggerController) return false;
						break;

					case ControlType.DontControl:
						if (abilityEventData.SourceController == abilityEventData.TriggerController) return false;
						break;
				}
			}

			// A source type other than This or Any skips the subclass check entirely.
			switch (abilityData.SourceType)
			{
				case SourceType.This:
					{
						if (!CheckThis(abilityEventData, abilityData))
							return false;

						break;
					}

				case SourceType.Any:
					{
						if (!CheckAny(abilityEventData, abilityData))
							return false;

						break;
					}
			}

			// Null conditions pass; otherwise ConditionRunner decides, and it is told whether
			// optional conditions are present.
			if (abilityData.Conditions != null && !ConditionRunner.Check(abilityEventData, abilityData.Conditions, abilityData.HasOptionalConditions))
				return false;

			return true;
		}

		public string GetDescription(CardData cardData, AbilityData abilityData)
		{
			switch (abilityData.SourceType)
			{
				case SourceType.This:
					return GetDescriptionThis(cardData, abilityData);

				case SourceType.Any:
					return GetDescriptionAny(cardData, abilityData);

				// Unknown source types get empty text rather than the error marker.
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Placeholder subjects; subclasses such as OnTransformTrigger override the ones they
		/// support.
		/// </summary>
		public virtual string GetTriggerSubject(CardData card, AbilityData abilityData)
		{
			return "UNKNOWN";
		}

		public virtual string  GetContextSubject(CardData card, AbilityData abilityData)
		{
			return "UNKNOWN";
		}
	}
}
