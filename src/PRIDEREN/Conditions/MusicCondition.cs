using PRIDEREN.Abilities;
using PRIDEREN.Conditions;
using PRIDEREN.Controller;
using PRIDEREN.Data;

using UnityEngine;

using Lorrorio.Core;

namespace PRIDEREN.Conditions
{
    /// <summary>
    /// Holds when the audio controller reports music on; the local is named muted but holds the
    /// IsMXOn result.
    /// </summary>
    [ConditionResolver(ConditionType.Music)]
    public class MusicCondition : ConditionBase
    {
        public override bool Check(AbilityEventData pAbilityEventData, ConditionData pConditionData)
        {
            // Without an audio controller instance the condition is false.
            if(SingletonBehaviour<AudioController>.Instance == null)
            {
                return false;
            }

            bool bIsMuted = SingletonBehaviour<AudioController>.Instance.IsMXOn();
            return bIsMuted;
        }
        
        public override string GetDescription(CardData pCard, ConditionData pConditionData)
        {

            return string.Empty;
        }
    }
}
