/*
 * Exposes the audio controller's music-on state as an ability condition and adds no description
 * text.
 */
using PRIDEREN.Abilities;
using PRIDEREN.Conditions;
using PRIDEREN.Controller;
using PRIDEREN.Data;

using UnityEngine;

using Lorrorio.Core;

namespace PRIDEREN.Conditions
{
    /// <summary>
    /// Holds when the audio controller reports music on.
    /// </summary>
    [ConditionResolver(ConditionType.Music)]
    public class MusicCondition : ConditionBase
    {
        public override bool Check(AbilityEventData pAbilityEventData, ConditionData pConditionData)
        {
            // Without a live AudioController singleton, the condition fails instead of reading a
            // null instance.
            if(SingletonBehaviour<AudioController>.Instance == null)
            {
                return false;
            }

            bool bIsMusicOn = SingletonBehaviour<AudioController>.Instance.IsMXOn();
            return bIsMusicOn;
        }
        
        public override string GetDescription(CardData pCard, ConditionData pConditionData)
        {

            return string.Empty;
        }
    }
}
