/*
 * A serializable, non-generic form of ToggleObjects for Rarity values.
 */
using System;
using PRIDEREN.Data;

namespace PRIDEREN.View
{
	[Serializable]
	public class ToggleRarityObjects : ToggleObjects<Rarity>
	{
	}
}
