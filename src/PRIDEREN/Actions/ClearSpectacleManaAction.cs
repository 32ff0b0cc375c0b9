/*
 * Sets the stored spectacle mana to zero on every card the ability targets, gathered from loose
 * cards and from the cards behind targeted creatures and supports.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.View;
using UnityEngine;

namespace PRIDEREN.Actions
{
	[ActionResolver (ActionType.ClearSpectacleMana)]
	public class ClearSpectacleManaAction : ActionBase
	{
		public ClearSpectacleManaAction ()
		{
		}

		public override IEnumerator DoResolve (
			AbilityEventData pAbilityEventData,
			ActionData pActionData,
			TargetGroup pTargetGroup,
			ActionContext pActionContext)
		{
			var lCards = new List<Card>();

			lCards.AddRange(pTargetGroup.Cards);

			for (int i = 0; i < pTargetGroup.Creatures.Count; i++)
				lCards.Add(pTargetGroup.Creatures[i].Card);

			for (int i = 0; i < pTargetGroup.Supports.Count; i++)
				lCards.Add(pTargetGroup.Supports[i].Card);

			// Duplicates are not filtered out, which does no harm because each pass only assigns
			// zero.
			for (int i = 0; i < lCards.Count; i++) {
				var pMana = lCards [i].GetComponent<Mana> ();
				pMana.Accumulated.StoredSpectacle = 0;
			}

			// Yields once, then ends.
			yield return null;
		}
	}
}
