using UnityEngine;
using System.Collections;

/// <summary>
///    This script will automatically destroy the gameObject when all particle systems are dead.
///    Usefull when you cannot use the Die() function (e.g. a particle system in a subfolder)
///
///    Updated for Shuriken particle system
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        // Started on every enable. Unity stops coroutines when the object is disabled, so
        // re-enabling a deactivated effect restarts the check.
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive ()
    {
        ParticleSystem ps = this.GetComponent<ParticleSystem>();

        // Ends at once if no ParticleSystem is found.
        while(ps != null)
        {
            // Polls every 0.5 s, so removal can lag up to half a second behind the last particle.
            yield return new WaitForSeconds(0.5f);
            // true includes child systems, so sub-emitters keep the object alive.
            if(!ps.IsAlive(true))
            {
                if(OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                }
                else
                    GameObject.Destroy(this.gameObject);
                // Leaves the loop so the object is not deactivated or destroyed twice.
                break;
            }
        }
    }
}
