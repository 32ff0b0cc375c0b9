// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI (not the library): a UI text.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text { }
}
