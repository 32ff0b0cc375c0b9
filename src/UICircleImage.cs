using UnityEngine;

/// <summary>
/// Cuts the image it sits on to a circle when the image is drawn; YRatio is the height-to-width
/// ratio of the art the circle is fitted to. Nothing is drawn headless, so only the ratio is kept.
/// </summary>
public class UICircleImage : MonoBehaviour
{
    [SerializeField]
    private float _yRatio = 1f;

    public float YRatio
    {
        get { return _yRatio; }
        set { _yRatio = value; }
    }
}
