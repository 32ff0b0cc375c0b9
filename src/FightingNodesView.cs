/*
 * Displays one fighting node. It holds the node model and encounter that other code assigns, and
 * exposes inspector-wired visuals such as the background, radial images, level and name labels,
 * timer, colour and lock roots, and a completion progress view. Its only logic is
 * SetFightLeftCount, which shows or hides the remaining-fight counter.
 */
using PRIDEREN.Model;
using PRIDEREN.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FightingNodesView : MonoBehaviour
{
	[SerializeField] RawImage _background = null;
	[SerializeField] GameObject m_pContentNotSelected = null;
	[SerializeField] GameObject m_pContentArrowView = null;
	[SerializeField] Image _radial = null;
	[SerializeField] Image m_pBackRadial = null;
	[SerializeField] TextMeshProUGUI _planeswalkerLevel = null;
	[SerializeField] TextMeshProUGUI _nodeFightLeftCount = null;
	[SerializeField] TextMeshProUGUI _timer = null;
	[SerializeField] Button _mainButton = null;
	[SerializeField] Transform _colorRoot = null;
	[SerializeField] Transform _lockRoot = null;
	[SerializeField] GameObject _colorPrefab = null;
	[SerializeField] CompletionProgressView m_pCompletedObjectives = null;
	[SerializeField] TextMeshProUGUI m_textName = null;

	/// <summary>
	/// Plain auto-properties with public setters; nothing in this class reads them, so whoever
	/// builds the view must assign them.
	/// </summary>
	public FightingNode Node { get; set; }
	public Encounter EncounterInfo { get;  set; }
	public GameObject ColorPrefab { get { return _colorPrefab; } }
	public Transform ColorRoot { get { return _colorRoot; } }
	public Transform LockRoot { get { return _lockRoot; } }
	public TextMeshProUGUI Timer { get { return _timer; } }
	public Button MainButton { get { return _mainButton; } }
	public RawImage Background { get { return _background; } }
	public Image Radial { get { return _radial; } }
	public Image BackRadial { get { return m_pBackRadial; } }
	public TextMeshProUGUI PlaneswalkerLevel { get { return _planeswalkerLevel; } }
	public TextMeshProUGUI TextName { get { return m_textName; } }
	public TextMeshProUGUI NodeFightLeftCount { get { return _nodeFightLeftCount; } }
	/// <summary>
	/// Resolves the counter container on each access as the parent of the count label, the same
	/// object SetFightLeftCount toggles; it fails if _nodeFightLeftCount is unassigned.
	/// </summary>
	public GameObject ChargeCounter { get { return _nodeFightLeftCount.transform.parent.gameObject; } }
	public CompletionProgressView CompletedObjectives { get { return m_pCompletedObjectives; } }
    public GameObject ContentNotSelected { get { return m_pContentNotSelected; } }
    public GameObject ContentArrowView { get { return m_pContentArrowView; } }


    /// <summary>
    /// Silently does nothing when the count label is unassigned.
    /// </summary>
    public void SetFightLeftCount(int iCount)
    {
        if (NodeFightLeftCount != null)
        {
            // Counts above 9000 hide the whole counter instead of printing a number: 9001 hides
            // it, while 9000 shows "9000". Negative counts are printed as they are.
            if (iCount > 9000)
            {
                NodeFightLeftCount.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                NodeFightLeftCount.transform.parent.gameObject.SetActive(true);
                NodeFightLeftCount.text = iCount.ToString();
            }
        }
        
    }
}
