/*
 * On OnDespawned, turns looping back on for every child particle system, undoing what
 * MoveWithRandomBezierCurve switches off on arrival.
 */
using UnityEngine;

public class ResetLoopOnDespawn : MonoBehaviour
{
    void OnDespawned()
    {
        ParticleSystem[] particSystemsChilds = GetComponentsInChildren<ParticleSystem>();

        for (int i = 0; i < particSystemsChilds.Length; ++i)
        {
            ParticleSystem.MainModule particleSystemMain = particSystemsChilds[i].main;

            particleSystemMain.loop = true;
        }
    }
}
