/*
 * Evergreen effect typed CantBlock in Awake. When the effect is removed, it refreshes the view of
 * any Creature on the same object.
 */
using System.Collections;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Effects
{
	public class CantBlock : EvergreenBase {
		private void Awake() {
			SetEvergreenType(EvergreenType.CantBlock);
		}
		
		/// <summary>
		/// Finishes at once; an object with no Creature component is left untouched.
		/// </summary>
		public override IEnumerator OnRemove ()
		{
			Creature pCreature = GetComponent<Creature>();
			
			if (null != pCreature)
			{
				pCreature.UpdateView(true);
			}
			
			yield break;
		}
	}
}
