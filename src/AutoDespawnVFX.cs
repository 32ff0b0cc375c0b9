/*
 * Returns a finished particle effect to the VFX pool, or destroys it when no such pool is
 * registered. It does this by polling the ParticleSystem every half second from the moment the
 * object is enabled.
 */
using PRIDEREN;
using PathologicalGames;
using System.Collections;
using UnityEngine;

public class AutoDespawnVFX : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(CheckIfAlive());
    }

    IEnumerator CheckIfAlive()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        while (ps != null)
        {
            yield return new WaitForSeconds(0.5f);
            // Passing true also counts child systems, so the object stays until every nested
            // emitter has finished.
            if (!ps.IsAlive(true))
            {
                if (PoolManager.Pools.ContainsKey(Constants.kVFXPoolName))
                    PoolManager.Pools[Constants.kVFXPoolName].Despawn(transform);
                else
                    Destroy(gameObject);
                break;
            }
        }
    }
}
