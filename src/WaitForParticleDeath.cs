using UnityEngine;

/// <summary>
/// Yield instruction that waits until no particle system on the effect, or under it, is alive.
/// </summary>
public class WaitForParticleDeath : CustomYieldInstruction
{
    private readonly ParticleSystem[] _systems;

    public WaitForParticleDeath(Transform effect)
    {
        _systems = effect.GetComponentsInChildren<ParticleSystem>();
    }

    public override bool keepWaiting
    {
        get
        {
            for (int i = 0; i < _systems.Length; i++)
            {
                if (_systems[i] != null && _systems[i].IsAlive(true))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
