namespace Lorrorio.Tween
{
    /// <summary>
    /// The property of the target that a tween drives.
    /// </summary>
    public enum PropertyType
    {
        color,
        alpha,
        layoutMinHeight,
        layoutMinWidth,
        layoutPreferedHeight,
        localScale,
        localPosition,
        motionCurve,
        position,
        localRotation,
        enable,
        anchorMax,
        anchorMin,
        sizeDelta,
        anchoredPosition,
        offsetMax,
        offsetMin,
    }
}
