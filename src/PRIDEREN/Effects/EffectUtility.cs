/*
 * Maps EvergreenType values to the component classes that stand for them. GetTypeFromEvergreen
 * gives the type for a value, and GetLoseTypeFromEvergreen, an extension method, gives the
 * matching Lose type. Both are plain switches that return a System.Type and create nothing. They
 * differ on values they do not map: the first logs an error and returns null, the second returns
 * null silently, so callers must check for null either way.
 */
using PRIDEREN.Data;
using System;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public static class EffectUtility
    {
        /// <summary>
        /// Returns the type registered for the given value, e.g. EvergreenType.Flying gives
        /// typeof(Flying). Several enum names differ from the class they map to, so search by enum
        /// value, not by class name, when adding a case. A value with no case falls out of the
        /// switch to the error log below.
        /// </summary>
        public static System.Type GetTypeFromEvergreen(EvergreenType type)
        {
            switch (type)
            {
                // Cases are grouped only by blank lines. Their order has no effect, since each
                // value appears once.
                case EvergreenType.Deathtouch:
                    return typeof(Deathtouch);
                case EvergreenType.Defender:
                    return typeof(Defender);
                case EvergreenType.DoubleStrike:
                    return typeof(DoubleStrike);
                case EvergreenType.FirstStrike:
                    return typeof(FirstStrike);
                case EvergreenType.Flying:
                    return typeof(Flying);
                case EvergreenType.Haste:
                    return typeof(Haste);
                case EvergreenType.Indestructible:
                    return typeof(Indestructible);
                case EvergreenType.Lifelink:
                    return typeof(Lifelink);
                case EvergreenType.Reach:
                    return typeof(Reach);
                case EvergreenType.Regeneration:
                    return typeof(Regeneration);
                case EvergreenType.Trample:
                    return typeof(Trample);
                case EvergreenType.Vigilance:
                    return typeof(Vigilance);
                case EvergreenType.Protection:
                    return typeof(Protection);
                case EvergreenType.Renowned:
                    return typeof(Renowned);
                case EvergreenType.Berserker:
                    return typeof(Berserker);
                case EvergreenType.Attacker:
                    return typeof(Attacker);
                case EvergreenType.Token:
                    return typeof(Token);
                case EvergreenType.Reinforced:
                    return typeof(Reinforced);
                case EvergreenType.Disabled:
                    return typeof(Disabled);
                case EvergreenType.Hexproof:
                    return typeof(Hexproof);
                case EvergreenType.CantBeDrained:
                    return typeof(CantBeDrained);
                case EvergreenType.Devoid:
                    return typeof(Devoid);

                case EvergreenType.Converge:
                    return typeof(Converge);
                case EvergreenType.Awaken:
                    return typeof(Awaken);
                case EvergreenType.Unblockable:
                    return typeof(Unblockable);
                case EvergreenType.Menace:
                    return typeof(Menace);
                case EvergreenType.PreventDamage:
                    return typeof(PreventDamage);
                case EvergreenType.CantAttack:
                    return typeof(CantAttack);
                // Transform maps to EvergreenTransform, whose own Awake sets this same
                // EvergreenType.
                case EvergreenType.Transform:
                    return typeof(EvergreenTransform);
                case EvergreenType.Madness:
                    return typeof(Madness);
                case EvergreenType.Delirium:
                    return typeof(Delirium);
                case EvergreenType.Meld:
                    return typeof(Meld);
                case EvergreenType.CantBlock:
                    return typeof(CantBlock);
                case EvergreenType.Cycle:
                    return typeof(Cycle);
                case EvergreenType.Embalm:
                    return typeof(Embalm);
                case EvergreenType.Aftermath:
                    return typeof(Aftermath);
                case EvergreenType.Eternalize:
                    return typeof(Eternalize);
                case EvergreenType.CantBeDestroyed:
                    return typeof(CantBeDestroyed);
                case EvergreenType.CantBeExiled:
                    return typeof(CantBeExiled);
                // Generic maps to GenericEvergreen, which also carries a Prefix string set from
                // outside.
                case EvergreenType.Generic:
                    return typeof(GenericEvergreen);
                case EvergreenType.Ascend:
                    return typeof(AscendEvergreen);
                case EvergreenType.Legendary:
                    return typeof(LegendaryEvergreen);
                // Vanguard maps to VanguardEffect. The Ascend and Legendary cases above likewise
                // use class names that differ from the enum value.
                case EvergreenType.Vanguard:
                    return typeof(VanguardEffect);
                case EvergreenType.Flash:
                    return typeof(Flash);
                case EvergreenType.HasStoredMana:
                    return typeof(HasStoredMana);
                case EvergreenType.PreventRaiseManaCost:
                    return typeof(PreventRaiseManaCost);
                // Copy maps to the CopyEffect class, whose name matches the copy method on
                // EvergreenBase and ExtraSubtype.
                case EvergreenType.Copy:
                    return typeof(CopyEffect);

                case EvergreenType.JumpStart:
                    return typeof(JumpStartEffect);
                case EvergreenType.Convoke:
                    return typeof(ConvokeEffect);
                case EvergreenType.Mentor:
                    return typeof(MentorEffect);
                case EvergreenType.SplitCard:
                    return typeof(SplitCard);
                case EvergreenType.CantEnterBattlefield:
                    return typeof(CantEnterBattlefieldEffect);
                case EvergreenType.EventCard:
                    return typeof(EventCard);
                case EvergreenType.Adapted:
                    return typeof(AdaptedEffect);
                case EvergreenType.Addendum:
                    return typeof(AddendumEffect);
                case EvergreenType.Riot:
                    return typeof(RiotEffect);

                case EvergreenType.FakeRiot:
                    return typeof(FakeRiot);
                case EvergreenType.Charmed:
                    return typeof(Charmed);
                case EvergreenType.MarkedToDie:
                    return typeof(MarkedToDie);
                case EvergreenType.MarkedToReturn:
                    return typeof(MarkedToReturn);
            }

            // Reached only for a value with no case above. The message includes the value's enum
            // name, or its number for an undefined value, and null is returned so the caller
            // decides what to do.
            Debug.LogError(String.Format("[EffectUtility] Missing Component for evergreen type '{0}'", type));
            return null;
        }

        /// <summary>
        /// Returns the Lose type for a keyword that can be removed, e.g. Flying gives
        /// typeof(LoseFlying), while Embalm or Token give null. Every value with a case here also
        /// has one in GetTypeFromEvergreen, so a non-null result always pairs with a keyword type.
        /// </summary>
        public static System.Type GetLoseTypeFromEvergreen(this EvergreenType type)
        {
            switch (type)
            {
                case EvergreenType.Deathtouch:
                    return typeof(LoseDeathtouch);
                case EvergreenType.Defender:
                    return typeof(LoseDefender);
                case EvergreenType.DoubleStrike:
                    return typeof(LoseDoubleStrike);
                case EvergreenType.FirstStrike:
                    return typeof(LoseFirstStrike);
                case EvergreenType.Flying:
                    return typeof(LoseFlying);
                case EvergreenType.Haste:
                    return typeof(LoseHaste);
                case EvergreenType.Indestructible:
                    return typeof(LoseIndestructible);
                case EvergreenType.Lifelink:
                    return typeof(LoseLifelink);
                case EvergreenType.Reach:
                    return typeof(LoseReach);
                case EvergreenType.Regeneration:
                    return typeof(LoseRegeneration);
                case EvergreenType.Trample:
                    return typeof(LoseTrample);
                case EvergreenType.Vigilance:
                    return typeof(LoseVigilance);
                case EvergreenType.Protection:
                    return typeof(LoseProtection);
                case EvergreenType.Renowned:
                    return typeof(LoseRenowned);
                case EvergreenType.Hexproof:
                    return typeof(LoseHexproof);
                case EvergreenType.CantAttack:
                    return typeof(LoseCantAttack);
                case EvergreenType.CantBlock:
                    return typeof(LoseCantBlock);
                case EvergreenType.PreventDamage:
                    return typeof(LosePreventDamage);
                case EvergreenType.CantBeDestroyed:
                    return typeof(LoseCantBeDestroyed);
                case EvergreenType.CantBeExiled:
                    return typeof(LoseCantBeExiled);
                case EvergreenType.Flash:
                    return typeof(LoseFlash);
                // Charmed returns typeof(Charmed), the same type GetTypeFromEvergreen gives, not a
                // separate Lose class.
                case EvergreenType.Charmed:
                    return typeof(Charmed);
            }

            // Unlike GetTypeFromEvergreen, a value without a lose form returns null with no log,
            // so null here is an expected result.
            return null;
        }
    }
}
