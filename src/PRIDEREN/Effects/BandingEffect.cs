/*
 * Keeps a list of card subtypes used as banding targets. The list is created only when first
 * needed.
 */
using System.Collections.Generic;
using PRIDEREN.Actions;
using PRIDEREN.Abilities;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using PRIDEREN.Model;
using PRIDEREN.Controller;

namespace PRIDEREN.Effects
{
	public class BandingEffect : EffectBase {
	    public List<CardSubType> m_lBandingTargets;

        /// <summary>
        /// Skips duplicates, so any subtype added through this method appears only once in the
        /// list.
        /// </summary>
        public void AddBanding(CardSubType eCardSubType)
	    {
            if (!GetBandingTargets().Contains(eCardSubType))
                GetBandingTargets().Add(eCardSubType);
	    }

        /// <summary>
        /// Never returns null: a missing list is replaced by a new empty one, which later calls
        /// then reuse.
        /// </summary>
        public List<CardSubType> GetBandingTargets()
        {
            if (m_lBandingTargets == null)
                m_lBandingTargets = new List<CardSubType>();
            
            return m_lBandingTargets;
        }
	}
}
