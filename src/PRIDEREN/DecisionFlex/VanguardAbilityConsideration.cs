/*
 * Scores a vanguard ability from the VanguardAbilityContext stored under
 * "VanguardAbilityContextKey". The ability's ShieldGain is added to the vanguard's current
 * SupportShield from its Stats component, and the resulting shield picks a weight. A result of
 * zero gives m_fSuicideWeight, a rise gives m_fRaiseShieldWeight and a drop gives
 * m_fLowerShieldWeight.
 */
using UnityEngine;
using PRIDEREN.Model;

namespace PRIDEREN.DecisionFlex
{
	public class VanguardAbilityConsideration : RalvoTo.DecisionFlex.Consideration
	{
		[SerializeField]
		private float m_fSuicideWeight = 0.1f;
		[SerializeField]
		private float m_fRaiseShieldWeight = 0.1f;
		[SerializeField]
		private float m_fLowerShieldWeight = 0.1f;

		protected override float MakeConsideration (RalvoTo.DecisionFlex.IContext context)
		{
			if(context.HasContext<VanguardAbilityContext>("VanguardAbilityContextKey"))
			{
				var pVanguardCastContext = context.GetContext<VanguardAbilityContext>("VanguardAbilityContextKey");

				var pVanguardCard = pVanguardCastContext.Vanguard;

				var pStats = pVanguardCard.GetComponent<Stats>();

				//Calculate future shield value.
				var iShieldChange = pVanguardCastContext.ShieldGain;
				var iSupportShield = pStats.SupportShield;
				var iFutureShieldValue = iShieldChange + iSupportShield;

				// A negative future shield, or a zero gain on a shield above zero, falls through
				// to the log line and scores 0, as does a missing context.
				if(iFutureShieldValue >= 0)
				{
					//Suicide means that we reduce the shield to zero.
					if(iFutureShieldValue == 0)
					{
						// E.g. SupportShield 3 with ShieldGain -3 gives 0 and the suicide weight,
						// while a gain of 2 gives 5 and the raise weight.
						return m_fSuicideWeight;
					}
					else if(iFutureShieldValue > iSupportShield)
					{
						return m_fRaiseShieldWeight;
					}
					else if(iFutureShieldValue < iSupportShield)
					{
						return m_fLowerShieldWeight;
					}
				}

				string sLog = string.Format("[{0}] Ability to Cast: {1}%", pVanguardCard.name, pVanguardCastContext.AbilityNameKey);
				Debug.Log(sLog);
			}

			return 0f;
		}
	}
}
