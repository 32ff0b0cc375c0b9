/*
 * Show fills the encounter list from the plane, then finds each generated node by its encounter
 * and binds the node's button to raise the select event for it. Hide destroys everything placed
 * under the info root, then deactivates the map.
 */
using System.Collections.Generic;
using Lorrorio.UI;
using PRIDEREN.Events;
using PRIDEREN.Model;
using TMPro;
using UnityEngine;
using Plane = PRIDEREN.Model.Plane;

namespace PRIDEREN.View
{
	/// <summary>
	/// A plane's map: its encounters as nodes in a snapping list, a node's button selecting its
	/// encounter, and the root the encounter infos go under.
	/// </summary>
	public class UGUIPlaneMapView : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _planeName;
		[SerializeField] private UISelectionList _encounterList;
		[SerializeField] private UISnapScrollList _encounterSnapScroll;
		[SerializeField] private Transform _infoRoot;

		public UISelectionList EncounterList { get { return _encounterList; } }
		public Transform InfoRoot { get { return _infoRoot; } }

		public UISnapScrollList GetEncounterSnapScroll()
		{
			return _encounterSnapScroll;
		}

		public void Show(IStoryModeEventDispatcher eventDispatcher, Plane plane)
		{
			gameObject.SetActive(true);
			_planeName.text = DescriptionGenerator.ParseLocalizationVariables(plane.Name, plane.LocalizedParams, true);

			List<Encounter> encounters = plane.GetEncounters();
			_encounterList.Replace(encounters);
			for (int i = 0; i < encounters.Count; i++)
			{
				// Each iteration declares its own local, so each click lambda captures its own
				// encounter rather than the last one.
				Encounter encounter = encounters[i];
				UGUIEncounterNodeView node = _encounterList.GetItem(encounter).GetComponent<UGUIEncounterNodeView>();
				node.SetEncounter(encounter);
				// Clearing first keeps exactly one listener per button when Show runs again over
				// the same node.
				node.Button.onClick.RemoveAllListeners();
				node.Button.onClick.AddListener(() => eventDispatcher.OnSelectEncounterEvent.Invoke(encounter));
			}
		}

		public void Hide()
		{
			for (int i = _infoRoot.childCount - 1; i >= 0; i--)
				Destroy(_infoRoot.GetChild(i).gameObject);
			gameObject.SetActive(false);
		}
	}
}
