/*
 * Exposes a tier name label, a tier icon and a header image read-only, plus a SelectedEvent slot
 * that other code sets; it has no logic.
 */
using PRIDEREN.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TierPopupView : MonoBehaviour
{

    [SerializeField] private TextMeshProUGUI _tierName = null;
    [SerializeField] private RawImage _tierIcon = null;
    [SerializeField] private Image _tierHeader = null;

    public GameEvent SelectedEvent { get; set; }
    public TextMeshProUGUI TierName { get { return _tierName; } }
    public RawImage TierIcon { get { return _tierIcon; } }
    public Image TierHeader { get { return _tierHeader; } }
}
