/*
 * Clears every card the ability targets: the loose cards plus the cards behind targeted supports
 * and creatures. Each card is cleared through its owner's card controller, and the code waits for
 * each clear to finish before starting the next.
 */
using UnityEngine;
using System.Collections;
using PRIDEREN.Controller;
using PRIDEREN.View;
using PRIDEREN.Model;
using PRIDEREN.Data;
using Lorrorio.Core;
using PRIDEREN.Service;
using System.Collections.Generic;
using PRIDEREN.Effects;
using PRIDEREN.UI;
using PRIDEREN.Abilities;
using System;
using Newtonsoft.Json;

namespace PRIDEREN.Actions
{
	[ActionResolver (ActionType.ClearCard)]
	public class ClearCardAction : ActionBase
	{
		public ClearCardAction () : base ()
		{
			
		}
		
		public override IEnumerator DoResolve (AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
		{	
			List<Card> targetCards = new List<Card>();
			targetCards.AddRange(targetGroup.Cards);
			// Support and creature cards are added only if they are not already listed, so a card
			// targeted both directly and through its support is cleared once; entries of Cards
			// itself are not deduplicated.
			for(int i = 0; i < targetGroup.Supports.Count; i++)
			{
				if(!targetCards.Contains(targetGroup.Supports[i].Card))
					targetCards.Add(targetGroup.Supports[i].Card);
			}
			for(int i = 0; i < targetGroup.Creatures.Count; i++)
			{
				if(!targetCards.Contains(targetGroup.Creatures[i].Card))
					targetCards.Add(targetGroup.Creatures[i].Card);
			}
			
			for(int i = 0; i < targetCards.Count; i++)
			{
				Card pCard = targetCards[i];
				CoreTask task = CoreTask.Wrap(pCard.Owner.CardController.DoClearCard(pCard, true, true));
				if(task.Prime ())
					yield return CoroutineHelper.Instance.StartCoroutine(task);
			}
			
			yield break;
		}
	}
}
