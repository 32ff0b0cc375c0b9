/*
 * Moves the object from its position to a destination along a cubic Bézier path with randomly bent
 * middle points, at a set speed. GetControlPoint places each inner point partway along the
 * start-to-destination vector and pushes it sideways. MoveToTarget samples the curve, sums the
 * sample distances into a length, and turns that into a duration. It then steps through the
 * samples with the configured easing. On arrival it stops child particle systems from looping,
 * fires the event once and clears its listeners, so callers must subscribe again before every
 * move.
 */
using Lorrorio;
using Lorrorio.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Event argument is the GameObject that arrived.
/// </summary>
public class OnReachDestinationEvent : UnityEngine.Events.UnityEvent<GameObject> 
{
}

public class MoveWithRandomBezierCurve : MonoBehaviour
{
    [SerializeField]
    private Lorrorio.Interpolate.EaseType _easeType;

    [SerializeField]
    private float _speed = 100.0f;

    /// <summary>
    /// x and y are the min and max sideways offset from the straight line, in world units.
    /// </summary>
    [SerializeField]
    private Vector2 _firstPointMinMaxDistanceFromVector = new Vector2(30, 100);

    /// <summary>
    /// x and y are the min and max fraction of the way along the start-to-destination vector.
    /// </summary>
    [SerializeField]
    private Vector2 _firstPointMinMaxPositionOnVector = new Vector2(.1f, .3f);

    [SerializeField]
    private Vector2 _secondPointMinMaxDistanceFromVector = new Vector2(10, 50);

    [SerializeField]
    private Vector2 _secondPointMinMaxPositionOnVector = new Vector2(.7f, .9f);

    /// <summary>
    /// Number of slices requested from NewBezier; also scales eased progress into a sample index
    /// below.
    /// </summary>
    [SerializeField]
    [Range(10, 100)]
    private int _slices = 25;

    private OnReachDestinationEvent _onReachDestination = new OnReachDestinationEvent();

    public float Speed
    {
        get { return _speed; }
        set { _speed = value; }
    }

    public Vector2 FirstPointMinMaxDistanceFromVector
    {
        get { return _firstPointMinMaxDistanceFromVector; }
        set { _firstPointMinMaxDistanceFromVector = value; }
    }

    public Vector2 FirstPointMinMaxPositionOnVector
    {
        get { return _firstPointMinMaxPositionOnVector; }
        set { _firstPointMinMaxPositionOnVector = value; }
    }

    public Vector2 SecondPointMinMaxDistanceFromVector
    {
        get { return _secondPointMinMaxDistanceFromVector; }
        set { _secondPointMinMaxDistanceFromVector = value; }
    }

    public Vector2 SecondPointMinMaxPositionOnVector
    {
        get { return _secondPointMinMaxPositionOnVector; }
        set { _secondPointMinMaxPositionOnVector = value; }
    }

    public OnReachDestinationEvent OnReachDestination
    {
        get
        {
            return _onReachDestination;
        }
    }

    private Vector3 GetControlPoint(Vector3 v, Vector3 start, Vector2 minMaxDistance, Vector2 minMaxPosition, int up, Color c)
    {
        // Example: v = (100,0,0) and a drawn fraction of 0.2 give localV = start + (20,0,0).
        Vector3 localV = v.normalized * (Random.Range(minMaxPosition.x, minMaxPosition.y) * v.magnitude) + start;

        Vector3 vP = localV - start;

        // Rotates the offset 90 degrees in the XY plane and keeps z, so (20,0,0) becomes (0,20,0);
        // the sideways push is perpendicular only within XY.
        Vector3 l2 = new Vector3(-vP.y, vP.x, vP.z);

        // up is the sign that picks the side; distance 50 with up = 1 turns start + (20,0,0) into
        // start + (20,50,0).
        Vector3 localV2 = l2.normalized * (Random.Range(minMaxDistance.x, minMaxDistance.y) * up) + localV;

        Debug.DrawLine(localV, localV2, c, 5.0f);

        return localV2;
    }

    /// <summary>
    /// right is passed as up to both control points, so both bulge to the same side of the line.
    /// </summary>
    public IEnumerator MoveToTarget(Vector3 destination, int right = 1)
    {
        Vector3 start = transform.position;

        Debug.DrawLine(start, destination, Color.green, 5.0f);

        Vector3 v = destination - start;

        Vector3[] positions = new Vector3[4];

        positions[0] = start;

        positions[1] = GetControlPoint(v, start, _firstPointMinMaxDistanceFromVector, _firstPointMinMaxPositionOnVector, right, Color.cyan);

        positions[2] = GetControlPoint(v, start, _secondPointMinMaxDistanceFromVector, _secondPointMinMaxPositionOnVector, right, Color.magenta);

        positions[3] = destination;

        Debug.DrawLine(positions[1], positions[2], Color.blue, 5.0f);

        // The curve is sampled with a linear ease; _easeType only affects how fast the loop below
        // walks the samples.
        List<Vector3> points = new List<Vector3>(Lorrorio.Interpolate.NewBezier(Lorrorio.Interpolate.Ease(Lorrorio.Interpolate.EaseType.Linear), positions, _slices));

        float length = 0;

        for (int i = 0; i < points.Count - 1; ++i)
        {
            Debug.DrawLine(points[i], points[i + 1], Color.red, 5.0f);
            length += (points[i] - points[i + 1]).magnitude;
        }

        // Example: a 300-unit path at speed 100 takes 3 seconds.
        float duration = length / _speed;
        float time = 0f;

        while (time < duration)
        {
            time += Time.deltaTime;

            float eased = Lorrorio.Interpolate.Ease(_easeType).Invoke(time / duration);

            // Example: eased 0.5 with 25 slices gives position 12.5, which is halfway between
            // samples 12 and 13.
            float position = eased * _slices;

            // The clamp keeps index + 1 inside the list whatever its count, including eased values
            // above 1.
            int index = Mathf.Clamp(Mathf.FloorToInt(position), 0, points.Count - 2);

            transform.position = Vector3.Lerp(points[index], points[index + 1], Mathf.Clamp01(position - index));

            yield return 0;
        }

        // ResetLoopOnDespawn turns looping back on when a pooled trail is despawned.
        ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();

        for (int i = 0; i < particleSystems.Length; ++i)
        {
            ParticleSystem.MainModule particleSystemMain = particleSystems[i].main;

            particleSystemMain.loop = false;
        }

        // Snaps to the exact end point, since the last frame's lerp may stop short of it.
        transform.position = destination;

        _onReachDestination.Invoke(gameObject);

        // Listeners are one-shot; each move needs its own subscription.
        _onReachDestination.RemoveAllListeners();
    }
}
