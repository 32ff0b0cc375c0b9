/*
 * Cost-modifying effect that also exposes an evergreen type, fixed to Awaken in Awake. Awake also
 * sets the inherited Mana to a fresh ManaData, turns Animated off and sets AppliedOnAwaken.
 */
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Effects
{
	public class Awaken : ModifyCost, IEvergreenBase, IEffect {

	    public EvergreenType EvergreenType { get; private set; }
	    public void SetEvergreenType(EvergreenType eEvergreenType)
	    { EvergreenType = eEvergreenType; }

        private void Awake()
	    {
            SetEvergreenType(EvergreenType.Awaken);
	        Mana = new ManaData();
	        Animated = false;
            AppliedOnAwaken = true;
	    }
		
		public override void CopyEffect (IEffect pOther)
		{
			base.CopyEffect (pOther);
			
			// If the source is not an Awaken, the base copy still runs and this effect keeps its
			// own evergreen type.
			Awaken pAwaken = pOther as Awaken;
			
		    if (pAwaken != null)
		    {
		        EvergreenType = pAwaken.EvergreenType;
		    }

		}
		
	}
}
