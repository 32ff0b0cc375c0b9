/*
 * Queues a row of sample shapes on each Update through the static Drawing API, placing them 6
 * units apart along x with centres 2.5 units forward, plus a white text label under each one.
 * ExecuteInEditMode makes Update run in the editor as well, so the samples show without entering
 * Play mode.
 */
using UnityEngine;
using Torvavo.Drawing;

[ExecuteInEditMode]
public class DrawingExample : MonoBehaviour
{
    /// <summary>
    /// Requests are only recorded here. They must be made again on each Update because Drawing
    /// empties its queues whenever GLRenderer raises clearBuffers.
    /// </summary>
    private void Update()
    {
        // Line
        Drawing.DrawLine(transform.position + Vector3.forward, Vector3.forward * 5f, Color.white);

        // WireCircle
        Drawing.DrawCircle(transform.position + new Vector3(4f, 0f, 2.5f), transform.up, 2.5f, false, Color.blue);

        // Circle
        Drawing.DrawCircle(transform.position + new Vector3(10f, 0f, 2.5f), transform.up, 2.5f, true, Color.green);

        // WireArc
        Drawing.DrawArc(transform.position + new Vector3(16f, 0f, 2.5f), Vector3.up, Vector3.right, 45f, 2.5f, false, Color.yellow);

        // Arc
        Drawing.DrawArc(transform.position + new Vector3(22f, 0f, 2.5f), Vector3.up, Vector3.right, 45f, 2.5f, true, Color.cyan);

        // Umbrella
        Drawing.DrawUmbrella(transform.position + new Vector3(28f, 0f, 2.5f), Vector3.up, 2.5f);

        // Label
        Drawing.DrawLabel(transform.position + Vector3.forward * 0f, "Line", Color.white);
        Drawing.DrawLabel(transform.position + new Vector3(4f, 0f, 0f), "WireCircle", Color.white);
        Drawing.DrawLabel(transform.position + new Vector3(10f, 0f, 0f), "Circle", Color.white);
        Drawing.DrawLabel(transform.position + new Vector3(16f, 0f, 0f), "WireArc", Color.white);
        Drawing.DrawLabel(transform.position + new Vector3(22f, 0f, 0f), "Arc", Color.white);
        Drawing.DrawLabel(transform.position + new Vector3(28f, 0f, 0f), "Umbrella", Color.white);
    }
}
