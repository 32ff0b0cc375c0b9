/*
 * Exposes the title, rank and score labels of an objective completion view read-only, so other
 * code can fill them.
 */
using TMPro;
using UnityEngine;

public class ObjectiveCompleteView : MonoBehaviour
{
	[SerializeField] TextMeshProUGUI _title = null;
	[SerializeField] TextMeshProUGUI _rank = null;
	[SerializeField] TextMeshProUGUI _score = null;

	public TextMeshProUGUI Title { get { return _title; } }
	public TextMeshProUGUI Rank { get { return _rank; } }
	public TextMeshProUGUI Score { get { return _score; } }
}
