/*
 * Defines considerations that score a candidate card from values in the decision context. The
 * haste and subtype scores return one of two inspector-tuned values in 0..1, and missing context
 * keys yield the false value. The enrage score returns a weight only when a damage action would
 * hit a card that has an enrage reaction and survives the hit. Cards the opponent controls always
 * take the opponent weight. The player's own cards are zeroed if any Defender or Berserker is
 * present.
 */
using System.Collections.Generic;
using UnityEngine;

using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;

using RalvoTo.DecisionFlex;

namespace PRIDEREN.DecisionFlex
{
    public class CreatureHasteConsideration : Consideration
    {
        [Range(0, 1), SerializeField]
        private float _ifFalse = 0;
        [Range(0, 1)]
        [SerializeField]
        private float _ifTrue = 1;

        public CreatureHasteConsideration() { }

        protected override float MakeConsideration(IContext context)
        {
            // An absent key and a false flag both return _ifFalse.
            if (context.HasContext<bool>("Card.HasHaste"))
            {
                bool hasHaste = context.GetContext<bool>("Card.HasHaste");
                if (hasHaste)
                {
                    return _ifTrue;
                }
            }
            return _ifFalse;
        }
    }

    public class SubtypeConsideration : Consideration
    {
        [SerializeField]
        private CardSubType _subtype;

        [Range(0, 1), SerializeField]
        private float _ifFalse = 0;
        [Range(0, 1)]
        [SerializeField]
        private float _ifTrue = 1;

        public SubtypeConsideration() { }

        protected override float MakeConsideration(IContext context)
        {
            if (context.HasContext<string>("Card.Subtype"))
            {
                string subtype = context.GetContext<string>("Card.Subtype");
                // This is a substring test on the enum name. A subtype string such as "Elf
                // Warrior" matches both Elf and Warrior.
                if (subtype.Contains(_subtype.ToString()))
                {
                    return _ifTrue;
                }
            }
            return _ifFalse;
        }
    }

    /// <summary>
    /// Its weights have no range limit, unlike the 0..1 values of the other considerations. The
    /// default of 5 can outweigh them.
    /// </summary>
    public class EnrageConsideration : Consideration
    {
        [SerializeField]
        private float m_fPlayerWeight = 5.0f;
        [SerializeField]
        private float m_fOpponentWeight = 5.0f;

        private List<EvergreenType> m_lEvergreenTypes = new List<EvergreenType>() { EvergreenType.Defender, EvergreenType.Berserker };

        public EnrageConsideration() { }

        protected override float MakeConsideration(IContext context)
        {
            // The public override returns 0 unless all four keys are present, so the typed
            // overload never sees missing values.
            if (CanConsider(context))
            {
                PlayerController player = context.GetContext<PlayerController>("Player");
                PlayerController opponent = context.GetContext<PlayerController>("Opponent");
                ActionData action = context.GetContext<ActionData>("Action");
                Card card = context.GetContext<Card>("Card");

                return MakeConsideration(player, opponent, action, card);
            }

            return 0.0f;
        }

        private bool CanConsider(IContext context)
        {
            return context.HasContext<PlayerController>("Player") &&
                context.HasContext<ActionData>("Action") &&
                context.HasContext<Card>("Card") &&
                context.HasContext<PlayerController>("Opponent");
        }

        protected float MakeConsideration(PlayerController pPlayer, PlayerController pOpponent, ActionData pActionData, Card pCard)
        {
            // Not a Damage action
            if(pActionData.ActionType != ActionType.DealDamage || pActionData.Count <= 0)
            {
                return 0;
            }

            int iDamage = pActionData.Count;
            
            // Card doesn't have Enrage action or can't take Damage
            if (!HasEnrageAction(pCard) || !CanDamage(pCard, iDamage))
            {
                return 0.0f;
            }

            // Card is own by the Opponent - FORCED CONSIDERERATION
            if (pCard.Controller != pPlayer)
            {
                return m_fOpponentWeight;
            }

            // Card is own by the Player

            // can't consider if Player or Opponent creature is Evergreen
            if (pCard.HasAnyEvergreens(m_lEvergreenTypes))
            {
                return 0.0f;
            }

            List<Creature> lCreatures = pOpponent.Player.Battlefield.GetCreatures();
            if(null != lCreatures)
            {
                for (int i = 0; i < lCreatures.Count; i++)
                {
                    Creature pCreature = lCreatures[i];
                    if (pCreature.HasAnyEvergreens(m_lEvergreenTypes))
                    {
                        return 0.0f;
                    }
                }
            }

            return m_fPlayerWeight;
        }

        private bool HasEnrageAction(Card pCard)
        {
            if(pCard != null)
            {
                // Scans every ability component for an OnTakeDamage trigger, then scans that
                // ability's action list for Enrage. The first hit returns true, and a null card
                // returns false.
                Model.Ability[] aAbilities = pCard.GetComponents<Model.Ability>();
                if(aAbilities != null)
                {
                    for (int i = 0; i < aAbilities.Length; i++)
                    {
                        Model.Ability pAbility = aAbilities[i];
                        if(pAbility.Data.TriggerType == TriggerType.OnTakeDamage)
                        {
                            // Check all the actions
                            for (int j = 0; j < pAbility.Data.Actions.Count; j++)
                            {
                                ActionData pActionData = pAbility.Data.Actions[j];
                                if(pActionData.ActionType == ActionType.Enrage)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            
            return false;
        }

        private bool CanDamage(Card pCard, int iDamage)
        {
            // Does the card have enough HP left to take total damage
            if(pCard.IsCreature)
            {
                Creature pCreature = pCard.GetComponent<Creature>();
                // Survival needs toughness strictly above the damage. At toughness 3, damage 2
                // passes, but damage 3 does not. Non-creature cards always fail.
                return pCreature.CurrentToughness > iDamage;
            }

            return false;
        }
    }
}
