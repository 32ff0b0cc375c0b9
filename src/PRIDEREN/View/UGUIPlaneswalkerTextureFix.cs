/*
 * Changes the height of the parent of a surrounding ScrollRect's content each time this component
 * is enabled. It also does this every frame while update is set. The flags choose whether the
 * height grows by one unit, is set back to its current value, or both in turn.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUIPlaneswalkerTextureFix : MonoBehaviour
    {
        /// <summary>
        /// When true, Update reruns the OnEnable adjustment each frame; with onlyChange set, the
        /// height then grows by one unit per frame.
        /// </summary>
        public bool update;
        public bool onlyReset;
        public bool onlyChange;

        protected void OnEnable()
        {
            ScrollRect scrollView = GetComponentInParent<ScrollRect>();
            if (scrollView != null)
            {
                RectTransform contentRect = scrollView.content.parent as RectTransform;
                float height = contentRect.GetHeight();
                if (contentRect != null)
                {
                    // onlyChange takes precedence over onlyReset when both are set, and it leaves
                    // the height one unit larger.
                    if (this.onlyChange)
                    {
                        contentRect.SetHeight(height + 1f);
                    }
                    else if (this.onlyReset)
                    {
                        // Sets the height to the value just read, so the size stays the same.
                        contentRect.SetHeight(height);
                    }
                    else
                    {
                        // The default case grows the height by one unit and restores it within the
                        // same call.
                        contentRect.SetHeight(height + 1f);
                        contentRect.SetHeight(height);
                    }
                }
            }
        }

        protected void Update()
        {
            if (update)
            {
                OnEnable();
            }
        }
    }
}
