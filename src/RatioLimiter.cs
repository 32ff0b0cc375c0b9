/*
 * Keeps the camera viewport within a width-to-height range by cutting equal bars from the sides or
 * from the top and bottom. It also raises each listed CanvasScaler's reference height to match the
 * smaller viewport, and redoes this only when the screen size changes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Camera))]
public class RatioLimiter : MonoBehaviour
{
    private const float MinWidthRatio = .5625f;
    private const float MaxWidthRatio = .75f;
    /// <summary>
    /// 4/3 divided by 3 and multiplied by 4 is the inverse of MinWidthRatio, so the letterbox
    /// branch keeps exactly that minimum ratio.
    /// </summary>
    private const float MinHeightRatio = 4 / 3f / 3f * 4;

    [SerializeField]
    private List<CanvasScaler> _affectedScalers;

    private Camera _camera;

    private int _lastWidth;
    private int _lastHeight;
    private readonly Dictionary<CanvasScaler, Vector2> _originalRefs = new Dictionary<CanvasScaler, Vector2>();


    private void Awake()
    {
        _camera = GetComponent<Camera>();
        for (int i = 0; i < _affectedScalers.Count; i++)
        {
            _originalRefs.Add(_affectedScalers[i], _affectedScalers[i].referenceResolution);
        }
        OnPreRender();
    }

    private void OnPreRender()
    {
        if (Screen.width != _lastWidth || Screen.height != _lastHeight)
        {
            _lastWidth = Screen.width;
            _lastHeight = Screen.height;
            float pixelRatio = (float)_lastWidth / _lastHeight;

            // Example: 1200x1000 has ratio 1.2, so 0.1875 is cut from each side and the 750
            // visible pixels keep 0.75; 900x2000 has ratio 0.45, so 0.1 is cut from top and
            // bottom.
            if (pixelRatio > MaxWidthRatio)
            {
                var extraLength = (1 - (_lastHeight * MaxWidthRatio / _lastWidth)) / 2;
                _camera.rect = new Rect(extraLength, 0, 1 - 2 * extraLength, 1);
            }
            else if (pixelRatio < MinWidthRatio)
            {
                var extraLength = (1 - (_lastWidth * MinHeightRatio / _lastHeight)) / 2;
                _camera.rect = new Rect(0, extraLength, 1, 1 - 2 * extraLength);
            }
            else
            {
                _camera.rect = new Rect(0, 0, 1, 1);
            }
            for (int i = 0; i < _affectedScalers.Count; i++)
            {
                Vector2 reference = _originalRefs[_affectedScalers[i]];
                // A viewport height of 0.8 makes the reference height 1.25 times larger; side bars
                // keep the height at 1 and leave it unchanged.
                reference.y /= _camera.rect.height;
                _affectedScalers[i].referenceResolution = reference;
            }
        }
    }
}
