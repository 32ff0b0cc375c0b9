// Stand-in for TextMesh Pro's TMPro.TMP_TextUtilities (not the library): nothing is drawn headless, so no point is over a link.
using UnityEngine;
namespace TMPro
{
    public static class TMP_TextUtilities
    {
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera) { return -1; }
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera, out Rect linkRect) { linkRect = new Rect(); return -1; }
    }
}
