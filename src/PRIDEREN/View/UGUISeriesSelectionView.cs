/*
 * Pairs the serialized lists by index: the node at i selects series i, and the mark at i shows
 * when series i is current. Entries beyond the shorter list get no listener or stay untouched.
 * EventDispatcher is read at click time, so it must be set before any click.
 */
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Events;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// The story mode's series nodes: a node's button selects its series; the current series' node is
	/// marked.
	/// </summary>
	public class UGUISeriesSelectionView : MonoBehaviour
	{
		[SerializeField] private List<SeriesType> _series = new List<SeriesType>();
		[SerializeField] private List<Button> _nodes = new List<Button>();
		[SerializeField] private List<GameObject> _selectedMarks = new List<GameObject>();

		public IPlaneEventDispatcher EventDispatcher { get; set; }

		private void Awake()
		{
			for (int i = 0; i < _nodes.Count && i < _series.Count; i++)
			{
				// Copied to a local so each listener captures its own series rather than the loop
				// index.
				SeriesType series = _series[i];
				_nodes[i].onClick.AddListener(() => EventDispatcher.OnSelectSeriesEvent.Invoke(series));
			}
		}

		public void EnableNodes(bool enable)
		{
			for (int i = 0; i < _nodes.Count; i++)
				_nodes[i].interactable = enable;
		}

		public void SetSeries(SeriesType series)
		{
			for (int i = 0; i < _selectedMarks.Count && i < _series.Count; i++)
				_selectedMarks[i].SetActive(_series[i] == series);
		}
	}
}
