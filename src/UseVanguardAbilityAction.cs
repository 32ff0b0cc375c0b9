/*
 * Turns a vanguard shield ability key into an index and activates that ability. For example,
 * "VanguardShieldModify2" leaves "2", which parses to index 2.
 */
using UnityEngine;
using System;
using RalvoTo.DecisionFlex;

public class UseVanguardAbilityAction : RalvoTo.DecisionFlex.Action
{   
	public UseVanguardAbilityAction() { }

    public override void Perform(IContext context)
    {
        if (context.HasContext<VanguardAbilityContext>("VanguardAbilityContextKey"))
        {
            var vanguardAbilityContext = context.GetContext<VanguardAbilityContext>("VanguardAbilityContextKey");
            var abilityKey = vanguardAbilityContext.AbilityNameKey;
            // Every occurrence of the prefix is removed, not only a leading one.
            string processedAbilityKey = abilityKey.Replace("VanguardShieldModify", string.Empty);
            int shieldIndex;
            // A remainder that is not an integer skips activation and logging entirely.
            if (int.TryParse(processedAbilityKey, out shieldIndex))
            {
                PRIDEREN.Model.Card vanguard = vanguardAbilityContext.Vanguard;
                PRIDEREN.Controller.CardController cardController = vanguard.Owner.CardController;
                // The board is locked before the card ability is activated.
                PRIDEREN.Controller.GameController.Instance.BoardController.Lock();
                cardController.DoActivateCardAbility(vanguard, shieldIndex);
                var log = string.Format("[{0}] Ability Cast: {1}", vanguard.name, abilityKey);
                Debug.Log(log);
            }
        }        
    }

}
