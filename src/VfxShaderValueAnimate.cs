/*
 * Exposes shader properties as public fields so they can be animated, and copies them into the
 * renderer's material every LateUpdate. Start seeds the fields from the shared material, so the
 * effect begins with the asset's values. Writing through renderer.material makes Unity create a
 * per-renderer material instance, so the shared asset and other objects using it keep their
 * values.
 */
using UnityEngine;

public class VfxShaderValueAnimate : MonoBehaviour
{
    // shader material
    [ExecuteInEditMode]
    private Renderer _renderer;

    /* _main Color */
    public Color _color;

    /* _Second Color */
    public Color _SecColor;

    /* _Third Color */
    public Color _ThirdColor;

    /* Red intensity */
    public float _RedIntensity;
    /* Green intensity */
    public float _GreenIntensity;
    /* Blue intensity */
    public float _BlueIntensity;
    /* Red Intensity Offset */
    public Vector4 _RedOffset;
    /* Green Intensity Offset */
    public Vector4 _GreenOffset;
    /* Blue Intensity Offset */
    public Vector4 _BlueOffset;

    // Use this for initialization
    void Start()
    {
        // Requires a Renderer whose shared material's shader defines every property named below;
        // names must match the shader exactly.
        _renderer = GetComponent<Renderer>();

        _color = _renderer.sharedMaterial.GetColor("_Color");
        _SecColor = _renderer.sharedMaterial.GetColor("_SecColor");
        _ThirdColor = _renderer.sharedMaterial.GetColor("_ThirdColor");

        _RedIntensity = _renderer.sharedMaterial.GetFloat("_RedIntensity");
        _GreenIntensity = _renderer.sharedMaterial.GetFloat("_GreenIntensity");
        _BlueIntensity = _renderer.sharedMaterial.GetFloat("_BlueIntensity");

        _RedOffset = _renderer.sharedMaterial.GetVector("_RedOffset");
        _GreenOffset = _renderer.sharedMaterial.GetVector("_GreenOffset");
        _BlueOffset = _renderer.sharedMaterial.GetVector("_BlueOffset");
    }
    
    // Update is called once per frame
    void LateUpdate()
    {
        // LateUpdate runs after animation has been applied for the frame, so values animated onto
        // these fields reach the material in the same frame.
        _renderer.material.SetColor("_Color", _color);
        _renderer.material.SetColor("_SecColor", _SecColor);
        _renderer.material.SetColor("_ThirdColor", _ThirdColor);
        _renderer.material.SetFloat("_RedIntensity", _RedIntensity);
        _renderer.material.SetFloat("_GreenIntensity", _GreenIntensity);
        _renderer.material.SetFloat("_BlueIntensity", _BlueIntensity);
        _renderer.material.SetVector("_RedOffset", _RedOffset);
        _renderer.material.SetVector("_GreenOffset", _GreenOffset);
        _renderer.material.SetVector("_BlueOffset", _BlueOffset);
    }


}
