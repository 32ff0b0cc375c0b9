/*
 * Waits for the CoreTask parameter, if one is given, to finish, then returns two levels up with
 * the target name CoreTaskDone, which climbs past the enclosing GenericPopupState. Without a
 * CoreTask it returns at once.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using Lorrorio.Unity.Variables;
using PRIDEREN.Events;

public class GenericPopupWaitingState : PresentationStateImplementation
{
	[UnityEngine.SerializeField]
	private GenericPopupEventDispatcher _eventDispatcher;
	
	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		var status = new FlowExecutionStatus();
		while(true)
		{
			yield return status.SetReady();

			if(Presentation.HasParameter("CoreTask"))
			{
				var coreTask = Presentation.GetParameter<Lorrorio.Core.CoreTask>("CoreTask");
				yield return status.SetWait(coreTask);
			}
			
			var target = new RelativeTarget();
			target
				.SetName("CoreTaskDone")
				.SetPath(PathReferenceMode.Relative, Presentation.StatesGuid, "..", "..");
			yield return status.SetReturn(target);
			yield return status.SetBreak();
		}
	}
}
