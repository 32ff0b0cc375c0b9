// Stand-in for Unity's UnityEngine.UI.LayoutRebuilder (not the engine): the layout pass that the frame runs after LateUpdate for the
// layout roots marked since the last pass (a layout group enabled or disabled, its children changed, or its SetDirty). As Unity's
// rebuild does, it calls the active layout groups' and layout elements' CalculateLayoutInputHorizontal children first, the groups'
// SetLayoutHorizontal parents first, then the same vertically. A mark made during the pass is laid out in the next frame's.
using System;
using System.Collections.Generic;
namespace UnityEngine.UI
{
    public sealed class LayoutRebuilder
    {
        static readonly List<RectTransform> s_Roots = new List<RectTransform>();

        // Marks the layout root of rect: the topmost of its parents in an unbroken chain of parents with an active layout group.
        internal static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (!rect) return;
            RectTransform root = rect;
            for (var p = rect.parent as RectTransform; p != null && Groups(p).Count > 0; p = p.parent as RectTransform) root = p;
            if (root == rect && Groups(rect).Count == 0) return;
            if (!s_Roots.Contains(root)) s_Roots.Add(root);
        }

        // The pass, for the roots marked so far that are still active, the shallowest first.
        internal static void Run()
        {
            var roots = new List<RectTransform>(s_Roots);
            s_Roots.Clear();
            roots.RemoveAll(r => !r || !r.gameObject.activeInHierarchy);
            roots.Sort((a, b) => Depth(a).CompareTo(Depth(b)));
            foreach (RectTransform root in roots)
            {
                try
                {
                    Calculate(root, true);
                    Control(root, true);
                    Calculate(root, false);
                    Control(root, false);
                }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static int Depth(Transform t) { int d = 0; for (; t.parent != null; t = t.parent) d++; return d; }

        static List<LayoutGroup> Groups(Transform t)
        {
            var groups = new List<LayoutGroup>();
            foreach (LayoutGroup g in t.GetComponents<LayoutGroup>()) if (g.isActiveAndEnabled) groups.Add(g);
            return groups;
        }

        // Children before their parents, below the objects that have a layout group or layout element.
        static void Calculate(Transform rect, bool horizontal)
        {
            if (!(rect is RectTransform) || !rect.gameObject.activeInHierarchy) return;
            List<LayoutGroup> groups = Groups(rect);
            var elements = new List<LayoutElement>();
            foreach (LayoutElement e in rect.GetComponents<LayoutElement>()) if (e.isActiveAndEnabled) elements.Add(e);
            if (groups.Count == 0 && elements.Count == 0) return;
            foreach (Transform child in rect) Calculate(child, horizontal);
            foreach (LayoutGroup g in groups) if (horizontal) g.CalculateLayoutInputHorizontal(); else g.CalculateLayoutInputVertical();
            foreach (LayoutElement e in elements) if (horizontal) e.CalculateLayoutInputHorizontal(); else e.CalculateLayoutInputVertical();
        }

        // Parents before their children, below the objects that have a layout group.
        static void Control(Transform rect, bool horizontal)
        {
            if (!(rect is RectTransform) || !rect.gameObject.activeInHierarchy) return;
            List<LayoutGroup> groups = Groups(rect);
            if (groups.Count == 0) return;
            foreach (LayoutGroup g in groups) if (horizontal) g.SetLayoutHorizontal(); else g.SetLayoutVertical();
            foreach (Transform child in rect) Control(child, horizontal);
        }
    }
}
