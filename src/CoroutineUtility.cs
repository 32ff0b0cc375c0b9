using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutine steps shared by the game's views and controllers.
/// </summary>
public static class CoroutineUtility
{
    /// <summary>
    /// Waits for a press (mouse, touch or key) that comes after minDelay seconds, or for maxDelay
    /// seconds, whichever is first; without maxDelay it waits for the press alone.
    /// </summary>
    public static IEnumerator WaitForUserInput(float minDelay = 0f, float maxDelay = float.PositiveInfinity)
    {
        float elapsed = 0f;
        while (elapsed < maxDelay)
        {
            if (elapsed >= minDelay && (Input.GetMouseButton(0) || Input.touchCount > 0 || Input.anyKeyDown))
            {
                yield break;
            }
            yield return null;
            elapsed += Time.deltaTime;
        }
    }
}
