/*
 * Subclass of EffectBase with an empty body; it adds no fields or methods.
 */
using Lorrorio.Core;
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
	public class CantBeDrained : EffectBase {
		
	}
}
