/*
 * Turns each usable vanguard ability of the current player into a candidate:
 * VanguardAbilityContext holds the card, the ability's key and its shield gain, and the factory
 * stores it alone under "VanguardAbilityContextKey", without the player snapshots the other
 * factories add.
 */
using System.Collections.Generic;
using RalvoTo.DecisionFlex;
using UnityEngine;
using PRIDEREN.Model;
using PRIDEREN.Data;
using System;

/// <summary>
/// Plain holder read by considerations; its values are fixed at construction.
/// </summary>
public class VanguardAbilityContext
{
	public VanguardAbilityContext(PRIDEREN.Model.Card pVanguard, string sAbilityNameKey, int iSheldGain)
	{
		Vanguard = pVanguard;

		AbilityNameKey = sAbilityNameKey;

		ShieldGain = iSheldGain;
	}

	public PRIDEREN.Model.Card Vanguard { get; private set; }

	public string AbilityNameKey { get; private set; }

	public int ShieldGain { get; private set; }
}

namespace PRIDEREN.DecisionFlex
{
    ///
    /// VanguardAbilityContextFactory
    ///
    /// Creates one context for each ability of an enabled, charged vanguard
    /// whose preprocessed value parses to a non-zero shield gain.
    ///
	public class VanguardAbilityContextFactory : GameContextFactoryBase
    {
        public VanguardAbilityContextFactory()
        {
        }

        public override IList<IContext> AllContexts()
        {
			PRIDEREN.Controller.PlayerController controller = PRIDEREN.Controller.GameController.Instance.GetCurrentPlayerController();
			// Vanguards are read from the supports zone of the current player's battlefield.
			List<Card> vanguards = controller.Player.Battlefield.Supports.GetCards();
			List<IContext> contexts = new List<IContext>();

			foreach (Card vanguard in vanguards)
			{
				if (vanguard.IsDisabled == false && vanguard.HasAbilityCharges())
				{
					Dictionary<string, string> dict = vanguard.Data.PreProcessedData;

					foreach (KeyValuePair<string, string> data in dict)
					{
						string abilityKey = data.Key;
						int shieldGainValue;

						// Entries whose value is not an integer are skipped, and so is "0"; a
						// value such as "-3" parses and is kept, giving a shield gain of -3.
						if (Int32.TryParse(data.Value, out shieldGainValue))
						{
							if (shieldGainValue != 0)
							{
								VanguardAbilityContext abilityContext = new VanguardAbilityContext(vanguard, abilityKey, shieldGainValue);
								ContextDictionary contextDictionary = new ContextDictionary();

								contextDictionary.SetContext<VanguardAbilityContext>("VanguardAbilityContextKey", abilityContext);
								contexts.Add(contextDictionary);
							}
						}
					}
				}
			}
               
            return contexts;
        }
    }
}
