/*
 * Each frame insets the main content rect from the top and bottom by the dummy canvas's pixelRect
 * y, and skips this while either serialized reference is unassigned.
 */
using UnityEngine;

public class ExtraBackgroundLimiter : MonoBehaviour
{
    private const float MinWidthRatio = .5625f;

    [SerializeField]
    private Canvas m_pDummyCanvas;

    [SerializeField]
    private RectTransform m_tMainContentRect;

    private void Update()
    {
        UpdateBorderPosition();
    }

    protected void UpdateBorderPosition()
    {
        if (null != m_tMainContentRect &&
            null != m_pDummyCanvas)
        {
            Rect screenRect = m_pDummyCanvas.pixelRect;
            // Example: a pixelRect y of 60 gives offsetMin.y 60 and offsetMax.y -60.
            float borderOffset = screenRect.y;

            Vector2 offsetMax = m_tMainContentRect.offsetMax;
            offsetMax.y = -borderOffset;
            m_tMainContentRect.offsetMax = offsetMax;

            Vector2 offsetMin = m_tMainContentRect.offsetMin;
            offsetMin.y = borderOffset;
            m_tMainContentRect.offsetMin = offsetMin;
        }
    }
}
