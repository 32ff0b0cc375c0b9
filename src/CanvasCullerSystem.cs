using UnityEngine;

/// <summary>
/// Application-wide canvas culling system, held by the ApplicationContext prefab and exposed
/// through ApplicationContext.CanvasCullerSystem.
/// </summary>
public class CanvasCullerSystem : MonoBehaviour
{
}
