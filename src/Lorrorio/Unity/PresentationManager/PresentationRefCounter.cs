/*
 * Counts references to a GameObject, starting at one, and destroys the object immediately once the
 * count drops to zero or below.
 */
using UnityEngine;

namespace Lorrorio.Unity.PresentationManager
{
    public sealed class PresentationRefCounter : MonoBehaviour
    {
        [SerializeField]
        int _refCount = 1;
        public void IncreaseCount()
        {
            _refCount += 1;
        }
        public void DecreaseCount()
        {
            _refCount -= 1;
            if (_refCount <= 0)
            {
                DestroyImmediate(this.gameObject);
            }
        }
    }
}
