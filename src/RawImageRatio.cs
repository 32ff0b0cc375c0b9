/*
 * Resizes the RawImage's RectTransform so it matches the aspect of the shown texture or UV region.
 * One dimension keeps the size captured in Awake. Recalculate runs on enable and in every
 * LateUpdate, but it only changes the size when uvRect or the texture differs from the last pass.
 * OnDisable clears the cached texture, so the next enable always recomputes.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class RawImageRatio : MonoBehaviour
{
    private RawImage _rawImage = null;
    private RectTransform _rectTransform = null;
    private Texture _lastTexture = null;
    private Rect _lastRect = new Rect();

    /// <summary>
    /// Original size of the rect, Y value will not change from this
    /// </summary>
    private Vector2 _originalSize = Vector2.zero;

    void Awake()
    {
        _rawImage = GetComponent<RawImage>();
        _rectTransform = transform as RectTransform;
        _originalSize = _rectTransform.rect.size;
    }

    void OnEnable()
    {
        Recalculate();
    }

    void OnDisable()
    {
        //Invalidate the last texture, just to make sure we have to re-render it when recalculate is called.
        _lastTexture = null;
    }

    void LateUpdate()
    {
        Recalculate();
    }

    public void Recalculate()
    {
        if (_rectTransform == null)
            Awake();
        // A zero size, as when no layout existed at Awake, is captured again here and sizing waits
        // for the next call. The cached rect and texture are left untouched, so that call still
        // does the resize.
        if (Mathf.Approximately(_originalSize.sqrMagnitude, 0f))
        {
            _originalSize = _rectTransform.rect.size;
            return;
        }

        if (_rawImage.uvRect != _lastRect || _rawImage.texture != _lastTexture)
        {
            _lastRect = _rawImage.uvRect;
            _lastTexture = _rawImage.texture;

            Vector2 sizeRatio;
            bool useTextureSize = true;
            // A full 1×1 UV rect takes its ratio from the texture's pixel size. A cropped UV rect
            // takes the ratio from the UV width and height, then corrects it with the texture's
            // aspect below.
            if (Mathf.Approximately(_lastRect.width, 1f) && Mathf.Approximately(_lastRect.height, 1f))
            {
                useTextureSize = false;
                if (_lastTexture != null)
                    sizeRatio = new Vector2(_lastTexture.width, _lastTexture.height);
                else
                    sizeRatio = new Vector2(1f, 1f);
            }
            else
            {
                sizeRatio = new Vector2(_rawImage.uvRect.width, _rawImage.uvRect.height);
            }

            var uvRatio = 1f;
            var ratio = sizeRatio.x / sizeRatio.y;
            // A wide region keeps the original width and derives the height. For a full UV rect on
            // a 200×100 texture, ratio 2 becomes 0.5, so an original width of 300 gives a height
            // of 150. Otherwise the original height is kept and the width is derived.
            if (ratio > 1f)
            {
                if (_lastTexture != null && useTextureSize)
                    uvRatio = ((float)_lastTexture.height) / ((float)_lastTexture.width);
                ratio = sizeRatio.y / sizeRatio.x;
                _rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _originalSize.x);
                _rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, uvRatio * ratio * _originalSize.x);
            }
            else
            {
                if ((_lastTexture != null) && useTextureSize)
                    uvRatio = ((float)_lastTexture.width) / ((float)_lastTexture.height);
                _rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, uvRatio * ratio * _originalSize.y);
                _rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _originalSize.y);
            }
        }
    }
}
