/*
 * Subclass of EffectBase with an empty body, adding nothing to the inherited effect state.
 */
using PRIDEREN.Actions;
using PRIDEREN.Abilities;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using PRIDEREN.Model;
using PRIDEREN.Controller;

namespace PRIDEREN.Effects
{
	public class AssignDamageFromToughness : EffectBase {
	}
}
