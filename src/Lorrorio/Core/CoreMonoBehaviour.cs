using UnityEngine;

namespace Lorrorio.Core
{
    /// <summary>
    /// Common base of the framework's and game's behaviours.
    /// </summary>
    public class CoreMonoBehaviour : MonoBehaviour
    {
    }
}
