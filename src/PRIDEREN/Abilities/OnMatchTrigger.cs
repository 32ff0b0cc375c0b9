/*
 * Decides whether a gem match fires an ability and counts how many matches qualify. CheckAny reads
 * the current player controller from gameController and then filters the event's MatchResult in
 * stages. The stages test support results, the trigger card's types, energized and
 * activated-ability counts, and finally each match's color and gem count. Any stage before the
 * loop can reject outright; the loop leaves the number of qualifying matches in ValidMatches on
 * the event data.
 */
using System.Text;
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Controller;
using UnityEngine;

namespace PRIDEREN.Abilities
{
	[TriggerResolver(PRIDEREN.Data.TriggerType.OnMatch)]
	public class OnMatchTrigger : TriggerBase
	{
		public OnMatchTrigger()
		{
		}

		protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			return true;
		}

		protected override bool CheckAny(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
		{
			// lValid only becomes true inside the match loop, so a MatchResult with no matches
			// returns false even when every earlier stage passes. ValidMatches is reset first, so
			// an early return leaves it at zero.
			bool lValid = false;
			PlayerController lSource = gameController.GetCurrentPlayerController();
			pAbilityEventData.ValidMatches = 0;
			
			// A non-empty subtype list turns on this stage. The stage looks for a support whose
			// card name equals the source card's name and whose controller fits ControlType
			// against the current player. Any ControlType other than Control or DontControl never
			// sets the flag, so the stage rejects.
			if(pAbilityData.Filter.CardSubTypeFilter.CardSubTypes.Count > 0)
			{
				bool subtypematch = false;
				
				for (int i = 0; i < pAbilityEventData.MatchResult.SupportResults.Count; i++) 
				{
					SupportResult s = pAbilityEventData.MatchResult.SupportResults[i];
					if(s.Support.Card.name == pAbilityEventData.SourceCard.name)
					{
						Debug.Log(s.Support.Card.Controller + " " + lSource + " " + pAbilityEventData.SourceController + " " + pAbilityData.Filter.ControlType.ToString());
						if(pAbilityData.Filter.ControlType == ControlType.DontControl && lSource != s.Support.Card.Controller)
						{
							subtypematch = true;
						}
						if(pAbilityData.Filter.ControlType == ControlType.Control && lSource == s.Support.Card.Controller)
						{
							subtypematch = true;
						}
					}				
				}
				
				if (!subtypematch)
				{
					return false;
				}
			}
			
			// Here Control and DontControl compare the support card's owner with the source card's
			// owner. Any other ControlType accepts any support whose StaticID equals CardId.
			if(!string.IsNullOrEmpty(pAbilityData.Filter.CardId))
			{
				bool cardidmatch = false;
				for (int i = 0; i < pAbilityEventData.MatchResult.SupportResults.Count; i++) 
				{
					Support s = pAbilityEventData.MatchResult.SupportResults[i].Support;
					
					if(s.Card.StaticID == pAbilityData.Filter.CardId)
					{
						if(pAbilityData.Filter.ControlType == ControlType.Control)
						{
							if(s.Card.Owner == pAbilityEventData.SourceCard.Owner)
							{
								cardidmatch = true;
								
							}
						}
						else if(pAbilityData.Filter.ControlType == ControlType.DontControl)
						{
							if(s.Card.Owner != pAbilityEventData.SourceCard.Owner)
							{
								cardidmatch = true;
							}
						}
						else
						{
							cardidmatch = true;
						}
					}
				}
				if(!cardidmatch)
				{
					return false;
				}
			}	

			// This stage runs only when types are listed and a trigger card exists. And passes
			// true to ContainsAnyType and Or passes false; Non rejects when the Or-style test
			// succeeds. Any other operator skips the stage.
			if (pAbilityData.Filter.CardTypeFilter.CardTypes.Count > 0 && pAbilityEventData.TriggerCard != null)
			{
				if(pAbilityData.Filter.CardTypeFilter.Operator == BooleanOperator.And)
				{	
					if(!pAbilityEventData.TriggerCard.ContainsAnyType(pAbilityData.Filter.CardTypeFilter.CardTypes, true))
					{
						return false;
					}
				}
				else if(pAbilityData.Filter.CardTypeFilter.Operator == BooleanOperator.Or)
				{
					if(!pAbilityEventData.TriggerCard.ContainsAnyType(pAbilityData.Filter.CardTypeFilter.CardTypes, false))
					{
						return false;
					}
				}
				else if(pAbilityData.Filter.CardTypeFilter.Operator == BooleanOperator.Non)
				{
					if(pAbilityEventData.TriggerCard.ContainsAnyType(pAbilityData.Filter.CardTypeFilter.CardTypes, false))
					{
						return false;
					}
				}
			}

			if(pAbilityData.Filter.Energized != null)
			{
				if(!pAbilityData.Filter.Energized.Check(pAbilityEventData.MatchResult.EnergizedResults.Count))
				{
					return false;
				}
			}
			
			if(pAbilityData.Filter.Activated != null)
			{
				List<ActivatedAbilityResult> lActivatedAbilityResult = pAbilityEventData.MatchResult.ActivatedAbilityResults;
				int lCount = AbilityUtils.CountActivatedAbilities(lActivatedAbilityResult, lSource);
				// Both the activated count and the adapted tally are tested only when the result
				// list exists.
				if(lActivatedAbilityResult != null)
				{
					if(!pAbilityData.Filter.Activated.Check(lCount))
					{
						return false;
					}

					if (pAbilityData.Filter.ConvertedCost != null && pAbilityData.Filter.ConvertedCost.ComparisonType != ComparisonType.None)
					{
						// This ConvertedCost value counts the activated results whose ability
						// IsAdapted. Example: three results, two of them adapted, give 2.
						int lConvertedCost = 0;
						foreach(ActivatedAbilityResult lActivatedAbilityres in lActivatedAbilityResult)
						{
							if(lActivatedAbilityres.ActivatedAbility.IsAdapted)
							{
								lConvertedCost ++;
							}

						}
						if(!pAbilityData.Filter.ConvertedCost.Check(lConvertedCost))
						{
							return false;
						}
					}
				}
			}
			
			// Allowed colors are the filter's colors plus ManaColor.None when IncludePlaneswalker
			// is set. An empty set means color is not tested.
			List<ManaColor> lManaColors = new List<ManaColor>();
			if(pAbilityData.Filter.ManaColorFilter != null)
			{
				if(pAbilityData.Filter.ManaColorFilter.ManaColors.Count > 0)
				{
					lManaColors.AddRange(pAbilityData.Filter.ManaColorFilter.ManaColors);
				}

				if(pAbilityData.Filter.ManaColorFilter.IncludePlaneswalker)
				{
					lManaColors.Add(ManaColor.None);
				}
			}

			// Example: colors {Red} with a Count rule that accepts 4 gems but not 3. Matches Red
			// with 4 gems, Blue with 5 and Red with 3 give ValidMatches 1 and a result of true.
			for(int i = 0 ; i < pAbilityEventData.MatchResult.Matches.Count; i ++)
			{
				Match lMatch = pAbilityEventData.MatchResult.Matches[i];
				
				if(lManaColors.Count > 0)
				{
					if(!lManaColors.Contains(lMatch.Color))
					{
						continue;
					}
				}

				if(pAbilityData.Filter.Count != null)
				{
					if(!pAbilityData.Filter.Count.Check(lMatch.Gems.Count))
					{
						continue;
					}
				}
				pAbilityEventData.ValidMatches ++;
				lValid = true;
			}

			return lValid;
		}


		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			StringBuilder lTrigger = new StringBuilder();

			lTrigger.AppendFormat("When {0} is matched,", card.Title);
			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
			{
				lTrigger.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			}

			return lTrigger.ToString();
		}

		/// <summary>
		/// Starts lowercase with whenever and picks you, your opponent or any player from
		/// ControlType, then names the gem subject from the filter.
		/// </summary>
		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
			StringBuilder lTrigger = new StringBuilder();
			FilterData lFilterData = abilityData.Filter;
			lTrigger.Append("whenever");
			if(lFilterData.ControlType == ControlType.Control)
			{
				lTrigger.Append(" you match");
			}
			else if(lFilterData.ControlType == ControlType.DontControl)
			{
				lTrigger.Append(" your opponent matches");
			}
			else
			{
				lTrigger.Append(" any player matches");
			}

			lTrigger.AppendFormat(" {0},", DescriptionGenerator.GetSubject(lFilterData, "gem", false));
			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
			{
				lTrigger.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			}

			return lTrigger.ToString();
		}
	}	
}
