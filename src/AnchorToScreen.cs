/*
 * Places this object at a point derived from a camera ray through a viewport position, with
 * optional rounding and an offset added afterwards. It refreshes in Start and again from
 * LateUpdate, on every frame in edit mode or when _callOnlyOnce is false.
 */
using Lorrorio.Core;
using UnityEngine;

[ExecuteInEditMode]
public class AnchorToScreen : MonoBehaviour
{
	[SerializeField]
	private float _planeDistance;

	[SerializeField]
	private Camera _camera;

	[SerializeField]
	private Vector3 _viewportPoint;

	[SerializeField]
	private Vector3 _offset;

	[SerializeField]
	private bool _roundResult;

	private bool _called;

	[SerializeField]
	private bool _callOnlyOnce = true;

	private void Start()
	{
		// An unassigned camera falls back to the main camera before the first Refresh.
		if (null == _camera)
		{
			_camera = Camera.main;
		}
		Refresh();
	}

	private void LateUpdate()
	{
		// _called is never set in Start, so the first LateUpdate in play mode refreshes even with
		// _callOnlyOnce on.
		if (!_called || !Application.isPlaying || !_callOnlyOnce)
		{
			_called = true;
			Refresh();
		}
	}

	public void Refresh()
	{
		// The plane distance is reduced by the near clip plane before being passed with
		// Vector3.back.
		Vector3 vector = Math.PointOnPlane(_camera.ViewportPointToRay(_viewportPoint), _planeDistance - _camera.nearClipPlane, Vector3.back);
		if (_roundResult)
		{
			// Rounds each axis separately: (1.4, 2.6, 10.2) becomes (1, 3, 10).
			for (int i = 0; i < 3; i++)
			{
				vector[i] = Mathf.Round(vector[i]);
			}
		}
		// The offset is added after rounding, so a fractional offset survives.
		base.transform.position = vector + _offset;
	}
}
