using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A background that shows a gradient texture; the texture handed in overrides the one it has.
/// </summary>
public class GradientImage : MonoBehaviour
{
    [SerializeField]
    private RawImage _image;

    public void SetOverloadtexture(Texture2D texture)
    {
        _image.texture = texture;
    }
}
