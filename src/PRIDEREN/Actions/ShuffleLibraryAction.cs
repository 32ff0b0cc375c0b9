/*
 * Shuffles the library of each targeted player in list order, waiting for each shuffle coroutine
 * to finish before starting the next.
 */
namespace PRIDEREN.Actions
{
    using System.Collections;
    using Lorrorio.Core;
    using PRIDEREN.Abilities;
    using PRIDEREN.Data;
    using PRIDEREN.Model;

    [ActionResolver(ActionType.ShuffleLibrary)]
    public class ShuffleLibraryAction : ActionBase
    {
        public ShuffleLibraryAction()
        {
        }

        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
            for (int i = 0; i < targetGroup.Players.Count; ++i)
            {
                var task = CoreTask.Wrap(targetGroup.Players[i].CardController.DoShuffleLibrary());
                // A shuffle is run only when Prime() returns true for its task.
                if (task.Prime())
                {
                    yield return CoroutineHelper.Instance.StartCoroutine(task);
                }
            }
        }
    }
}
