// Stand-in for TextMesh Pro's TMPro.TextMeshPro (not the library): a world-space text.
namespace TMPro
{
    public class TextMeshPro : TMP_Text { }
}
