/*
 * Registers the post-enter-graveyard trigger type and takes every check and text unchanged from
 * OnEnterGraveyardFromAnywhereTrigger.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
	[TriggerResolver(PRIDEREN.Data.TriggerType.OnPostEnterGraveyardFromAnywhere)]
	public class OnPostEnterGraveyardFromAnywhere : OnEnterGraveyardFromAnywhereTrigger
	{
		public OnPostEnterGraveyardFromAnywhere()
		{
		}
	}
}
