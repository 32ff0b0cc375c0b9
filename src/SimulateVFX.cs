/*
 * Plays a gem-match effect from a UI button. It hides the gem, spawns a match particle and a mana
 * trail, flies the trail to the destination along a random curve, then restores the gem and the
 * button. Start must run before Simulate, because it caches the Button.
 */
using System.Collections;
using Lorrorio.Core;
using PRIDEREN.Model;
using PRIDEREN.View;
using UnityEngine;
using UnityEngine.UI;

public class SimulateVFX : MonoBehaviour
{
    [SerializeField]
    private GemType type;

    [SerializeField]
    private GameObject gem;

    [SerializeField]
    private GameObject destination;

    [SerializeField]
    private Transform _animationParent;

    private Button _button;

    // Use this for initialization
    void Start()
    {
        _button = GetComponent<Button>();
    }

    public void Simulate()
    {
        StartCoroutine(SimulateTask());
    }

    private IEnumerator SimulateTask()
    {
        Transform manaTrail = SingletonBehaviour<BoardViewFactory>.Instance.CreateManaTrail(type, _animationParent.position);

        // Parenting with worldPositionStays false keeps local values; the world position is
        // overwritten on the next line.
        manaTrail.SetParent(_animationParent, false);

        manaTrail.transform.position = gem.transform.position;

        Vector3 worldSpacePosition = gem.transform.position;

        // Round-trips through the main camera's viewport with z set to 25, so the match particle
        // appears at the gem's screen spot, 25 units in front of the camera.
        Vector3 viewportPoint = Camera.main.WorldToViewportPoint(worldSpacePosition);

        viewportPoint.z = 25.0f;

        worldSpacePosition = Camera.main.ViewportToWorldPoint(viewportPoint);

        gem.SetActive(false);

        // The button stays disabled until the trail arrives, so the sequence cannot be restarted
        // mid-flight.
        _button.interactable = false;

        SingletonBehaviour<BoardViewFactory>.Instance.CreateMatchParticleAtPosition(worldSpacePosition, type);

        MoveWithRandomBezierCurve move = manaTrail.GetComponent<MoveWithRandomBezierCurve>();

        // The curve bulges to one side or the other, each about half the time.
        CoreTask task = CoreTask.Wrap(move.MoveToTarget(destination.transform.position, Random.value > 0.5 ? 1 : -1));

        yield return StartCoroutine(task);

        _button.interactable = true;

        gem.SetActive(true);
    }
}
