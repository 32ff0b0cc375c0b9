/*
 * Exposes a subtitle label, an external-link button and a content root transform, all read-only.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardShowCaseView : MonoBehaviour
{
	[SerializeField] TextMeshProUGUI _subtitle = null;
	[SerializeField] Button _externalLink = null;
    [SerializeField] Transform _contentRoot = null;

    public Transform ContentRoot { get { return _contentRoot; } }

    public Button ExternalLink { get { return _externalLink; } }
	public TextMeshProUGUI Subtitle { get { return _subtitle; } }
}
