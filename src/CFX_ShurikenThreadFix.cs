using UnityEngine;
using System.Collections;

/// <summary>
///     This script is to fix buggy multithread stuff in Unity with shuriken particle subemitters.
/// </summary>
public class CFX_ShurikenThreadFix : MonoBehaviour
{
    ParticleSystem[] systems;

    void OnEnable()
    {
        // Collected once per enable. Child systems added later are not re-enabled by WaitFrame.
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem system in systems)
        {
            var emission = system.emission;
            emission.enabled = false;
        }

        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        // Emission stays off for exactly one frame before it is switched back on.
        yield return null;
        foreach (ParticleSystem system in systems)
        {
            var emission = system.emission;
            emission.enabled = true;
            // true also plays the child systems.
            system.Play(true);
        }
    }
}
