/*
 * Carries a power and toughness bonus for a creature and keeps the creature's temporary modifier
 * shields in step with it. CopyEffect takes the values from another StatsModifier and, for
 * positive toughness, adds a shield of that size under the type matching the duration. OnRemove
 * subtracts the absolute toughness from the same type, zeroes power and refreshes power and
 * toughness on the creature's battlefield view. Durations other than the three handled ones change
 * no shield.
 */
using System.Collections;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class StatsModifier : EffectBase
    {
        private int _power;
        private int _toughness;

        public int Power
        {
            get { return _power; }
            set { _power = value; }
        }

        public int Toughness
        {
            get { return _toughness; }
            set { _toughness = value; }
        }

        public override IEnumerator OnRemove()
        {
            Creature creature = null;
            // Unity's overloaded null check covers a destroyed component; creature then stays null
            // and the method ends with no changes.
            if (this != null)
                creature = GetComponent<Creature>();

            if (null != creature)
            {
                // CopyEffect adds a shield only for positive toughness, so for the two turn
                // durations only a positive value removes one here; a static permanent one is
                // still subtracted for any nonzero value.
                if (_toughness > 0 || (_toughness != 0 && DurationType == DurationType.Permanent))
                {
                    // Abs only changes a negative permanent value, e.g. a toughness of -2
                    // subtracts 2 from the static permanent shield.
                    int toughness = Mathf.Abs(_toughness);

                    switch (DurationType)
                    {
                        case DurationType.UntilEndOfTurn:
                            creature.Stats.SubtractTemporaryModifierShield(ShieldType.UntilEndOfTurn, toughness, false);
                            break;
                        case DurationType.UntilBeginningOfTurn:
                            creature.Stats.SubtractTemporaryModifierShield(ShieldType.UntilBeginningOfNextTurn, toughness, false);
                            break;
                        case DurationType.Permanent:
                            // A permanent duration touches the shield only when this effect is
                            // static permanent; otherwise nothing is subtracted.
                            if (IsStaticPermanent)
                            {
                                creature.Stats.SubtractTemporaryModifierShield(ShieldType.StaticPermanent, toughness, false);
                            }
                            break;
                    }
                }

                // Only power is reset; _toughness keeps its value after removal.
                _power = 0;

                // The view is refreshed only when card, controller and a creature view all exist.
                if (creature.Card != null && creature.Card.Controller != null)
                {
                    UGUICreatureView view = creature.Card.Controller.BattlefieldController.BattlefieldView.GetCreatureView(creature);
                    if (view != null)
                    {
                        view.SetPowerToughness(creature.CurrentPower, creature.CurrentToughness);
                    }
                }
            }

            yield break;
        }

        public override void CopyEffect(IEffect other)
        {
            base.CopyEffect(other);
            StatsModifier statsModifier = other as StatsModifier;
            if (statsModifier != null)
            {
                _power = statsModifier.Power;
                _toughness = statsModifier.Toughness;

                // The shield type follows the other effect's DurationType, while the static check
                // reads this effect's own IsStaticPermanent; zero or negative toughness adds no
                // shield.
                if (_toughness > 0)
                {
                    switch (statsModifier.DurationType)
                    {
                        case DurationType.UntilEndOfTurn:
                            // A Creature component must be present on this object for any shield
                            // to be added.
                            GetComponent<Creature>().Stats.AddTemporaryModifierShield(ShieldType.UntilEndOfTurn, _toughness);
                            break;
                        case DurationType.UntilBeginningOfTurn:
                            GetComponent<Creature>().Stats.AddTemporaryModifierShield(ShieldType.UntilBeginningOfNextTurn, _toughness);
                            break;
                        case DurationType.Permanent:
                            if (IsStaticPermanent)
                            {
                                GetComponent<Creature>().Stats.AddTemporaryModifierShield(ShieldType.StaticPermanent, _toughness);
                            }
                            break;
                    }
                }
            }

        }

    }
}
