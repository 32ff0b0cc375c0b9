using UnityEngine;

/// <summary>
/// The deck builder's quick-improvement panel.
/// </summary>
public class UGUIDeckBuildingQuickImprovementView : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
