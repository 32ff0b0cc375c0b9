/*
 * Draws a jittering line between two transforms. On a random timer it picks a vertex count, places
 * points along the straight start-to-end line with random offsets, and sets the colors. An
 * occasional burst adds extra offset and burst colors, which can optionally fade back to the
 * normal colors.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(LineRenderer))]
public class Bolt : MonoBehaviour
{
    [Header("Positions")]
    public Transform startPos;
    public Transform endPos;

    [Header("Parameters")]
    [Range(0.01f, 0.5f)]
	public float updateDelay = 10f;
    public int minVertex;
    public int maxVertex;
    public Vector3 minOffset;
    public Vector3 maxOffset;
    public bool connectEndPoint = true;

    [Header("Burst")]
    public bool burst;
    public Vector3 burstOffset;
    public Color burstStartColor;
    public Color burstEndColor;
    [Range(0, 1)]
	public float burstFrequency = 1f;

	public Color startColor;
	public Color endColor;

	[Header("Fade")]
	public bool fadeColor;
	[Range(0.01f, 0.1f)]
	public float fadeSpeed;

	private LineRenderer lr;

	private int vertexCount;

    private void Awake()
    {
        lr = GetComponent<LineRenderer>();
        // Waits a random time between half of updateDelay and updateDelay before the first redraw,
        // and updatePoints reschedules itself the same way.
        Invoke("updatePoints", Random.Range(updateDelay / 2, updateDelay));
    }

    private void updatePoints()
	{
        bool burstFactor = doBurst();
        // Integer Random.Range excludes the max, so the count runs from minVertex to maxVertex -
        // 1.
        vertexCount = Random.Range(minVertex, maxVertex);
        lr.numPositions = vertexCount;
        lr.SetPosition(0, startPos.position);

        // This keeps the last index for the exact end. For example, 5 positions gives vertexCount
        // 4: points 1 to 3 are jittered at 0.25, 0.5 and 0.75 of the way, and point 4 sits on
        // endPos.
        if (connectEndPoint) vertexCount -= 1;

		if (burstFactor)
		{
            lr.startColor = burstStartColor;
            lr.endColor = burstEndColor;
			// The fade starts from the burst colors set just above.
			if (fadeColor) StartCoroutine("Fade");
        }
		else
		{
            lr.startColor = startColor;
            lr.endColor = endColor;
		}

        //The Figure 
        for (int i = 1; i < vertexCount; i++)
        {
            float delta = i * (1f / vertexCount);
            Vector3 pos = Vector3.Lerp(startPos.position, endPos.position, delta);
            lr.SetPosition(i, pos + moveOffset(burstFactor));
        }

        if (connectEndPoint) lr.SetPosition(vertexCount, endPos.position);

        Invoke("updatePoints", Random.Range(updateDelay / 2, updateDelay));
    }

	private IEnumerator Fade()
	{
		float t = 0;

        // t rises by fadeSpeed each frame, so a fadeSpeed of 0.05 ends after about 21 frames.
        while (t <= 1f)
        {
            lr.startColor = Color.Lerp(burstStartColor, startColor, t);
            lr.endColor = Color.Lerp(burstEndColor, endColor, t);

            yield return null;
            t += fadeSpeed;
		}
	}

    private bool doBurst()
    {
        if (burst)
        {
            double f = burstFrequency;
            double r = Random.Range(0f, 1f);
            // Higher burstFrequency makes a burst on a redraw more likely, and 0 gives none.
            return (r < f);
        }
        return false;
    }

    private Vector3 moveOffset(bool burstFactor)
    {
        Vector3 tempVec;

        tempVec.x = Random.Range(minOffset.x, maxOffset.x);
        tempVec.y = Random.Range(minOffset.y, maxOffset.y);
        tempVec.z = Random.Range(minOffset.z, maxOffset.z);

        // Adds a second random offset per axis, between 1 minus the burstOffset component and that
        // component.
        if (burstFactor)
        {
            tempVec.x += Random.Range(1f - burstOffset.x, burstOffset.x);
            tempVec.y += Random.Range(1f - burstOffset.y, burstOffset.y);
            tempVec.z += Random.Range(1f - burstOffset.z, burstOffset.z);
        }

        return tempVec;
    }
}
