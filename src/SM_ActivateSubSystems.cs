/*
 * On state entry, reads the subsystem list from the animator's SM_DeclareSubSystems and activates
 * entries selected by a float animator parameter truncated to an int.
 */
using UnityEngine;
using Lorrorio.Core.Extensions;

public class SM_ActivateSubSystems : StateMachineBehaviour
{
    GameObject[] subSystems;
    public string parameterName;
    public bool ActivateAllBellowValue;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Requires SM_DeclareSubSystems on the same object as the Animator.
        subSystems = animator.GetComponent<SM_DeclareSubSystems>().subSystemList;

        for (int i = 0; i < subSystems.Length; i++)
        {
            if (ActivateAllBellowValue)
            {
                // Cumulative mode: a value of 2.7 truncates to 2, so entries 0 to 2 are active and
                // the rest inactive.
                subSystems[i].SetActive(i <= (int)animator.GetFloat(parameterName));

            }
            else
            {
                // Exclusive mode: only the entry at that index is active; a value outside the
                // range leaves all inactive.
                if (i == (int)animator.GetFloat(parameterName))
                    subSystems[i].SetActive(true);
                else
                    subSystems[i].SetActive(false);
            }
        }
    }
}
