/*
 * When an animator state is entered, removes the animator's parent object: despawned into the VFX
 * pool if that pool exists, otherwise destroyed.
 */
using PathologicalGames;
using UnityEngine;
using PRIDEREN;

public class DespawnVFX : StateMachineBehaviour 
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (PoolManager.Pools.ContainsKey(Constants.kVFXPoolName))
            PoolManager.Pools[Constants.kVFXPoolName].Despawn(animator.transform.parent);
        else
            Destroy(animator.transform.parent.gameObject);
    }
}
