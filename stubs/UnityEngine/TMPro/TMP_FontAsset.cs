// Stand-in for TextMesh Pro's TMPro.TMP_FontAsset (not the library): a font asset; nothing is drawn.
namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.ScriptableObject { }
}
