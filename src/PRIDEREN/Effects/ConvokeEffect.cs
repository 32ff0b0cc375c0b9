/*
 * Evergreen effect typed Convoke in Awake. It carries an integer Cost that other code can set and
 * read.
 */
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using UnityEngine;

namespace PRIDEREN.Effects
{
	public class ConvokeEffect : EvergreenBase {

        public int Cost { get; set; }
        
        private void Awake() {
			SetEvergreenType(EvergreenType.Convoke);
		}
	}
}
