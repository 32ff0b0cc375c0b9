using UnityEngine;

/// <summary>
/// Lives in the boot loading scene: while it exists, PerformanceSettingsService counts the game as
/// loading.
/// </summary>
public class BootLoadingController : MonoBehaviour
{
}
