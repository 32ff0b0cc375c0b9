/*
 * Counts down TimeToDespawn seconds, then despawns into the VFX pool, or only deactivates the
 * object when no pool exists.
 */
using PRIDEREN;
using PathologicalGames;
using UnityEngine;

public class SetTimeDespawnVXF : MonoBehaviour
{
    private float timer = 0f;
    public float TimeToDespawn = 1f;

    // Use this for initialization
    void Start()
    {
        timer = TimeToDespawn;
    }

    void OnSpawned()
    {
        // A pooled instance is reused without Start running again, so the timer is refilled on
        // each spawn.
        timer = TimeToDespawn;
    }

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            SpawnPool poolVXF;
            if (PoolManager.Pools.TryGetValue(Constants.kVFXPoolName, out poolVXF))
                poolVXF.Despawn(transform);
            else
                gameObject.SetActive(false);
        }
    }
}
