// Stand-in for Unity's UnityEngine.UI.LayoutUtility (not the engine): a rectangle's preferred size from its layout elements and texts.
namespace UnityEngine.UI
{
    public static class LayoutUtility
    {
        public static float GetPreferredHeight(RectTransform rect)
        {
            float h = rect.rect.height;
            foreach (LayoutElement e in rect.GetComponents<LayoutElement>()) if (e.enabled && e.preferredHeight >= 0) h = Mathf.Max(h, e.preferredHeight);
            foreach (Text t in rect.GetComponents<Text>()) h = Mathf.Max(h, t.preferredHeight);
            return h;
        }
    }
}
