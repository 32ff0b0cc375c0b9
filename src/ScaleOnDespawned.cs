/*
 * Restores local scale to _scale whenever the pool despawns this object.
 */
using UnityEngine;

public class ScaleOnDespawned : MonoBehaviour
{
    [SerializeField]
    private Vector3 _scale = Vector3.one;

    void OnDespawned()
    {
        transform.localScale = _scale;
    }
}
