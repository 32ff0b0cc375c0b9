/*
 * Shows or hides the bottom menu according to the selected story tab and plane state. Tab 0 shows
 * it only when the account has no current plane, and selecting or exiting a plane on tab 0 hides
 * or shows it. Tab 1 always shows it, and other tabs hide it. All four properties are used in
 * Start, so they need to be assigned before it runs.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Events;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.Events;

namespace PRIDEREN.Controller
{
	public class StoryModeController : MonoBehaviour
	{
		public IPlaneEventDispatcher EventDispatcher { get; set; }
		public IAccountService AccountService { get; set; }
		public GameObject BottomMenuAnchor { get; set; }
		public UGUITabView TabView { get; set; }

		public void Start()
		{
			CoroutineHelper.Instance.StartCoroutine(UpdateStoryMode(TabView.GetSelectedTab()));
			EventDispatcher.OnSelectPlaneEvent.AddListener(OnPlaneSelected);
			EventDispatcher.OnExitPlaneEvent.AddListener(OnExitPlane);
			
			TabView.OnTabChanged.AddListener(OnStoryTabChanged);
		}
		
		private void OnStoryTabChanged(int index)
		{
		    CoroutineHelper.Instance.StartCoroutine(UpdateStoryMode(index));
		}

	    /// <summary>
	    /// Does all its work at once before yield break. On tab 0, an empty or null current plane
	    /// id shows the menu.
	    /// </summary>
	    private IEnumerator UpdateStoryMode(int index)
		{
	            BottomMenuAnchor.SetActive(false);
		    if (index == 0)
		    {
		        BottomMenuAnchor.SetActive(string.IsNullOrEmpty(AccountService.GetCurrentPlane()));
		    }
		    else if (index == 1)
		    {
		        BottomMenuAnchor.SetActive(true);
		    }
		    else
		    {
		        BottomMenuAnchor.SetActive(false);
		    }
			yield break;
		}

		/// <summary>
		/// Only tab 0 reacts to plane events; on other tabs the tab rule stays in force.
		/// </summary>
		private void OnPlaneSelected(Model.Plane plane)
		{
			if (TabView.GetSelectedTab() == 0)
			{
				BottomMenuAnchor.SetActive(false);
			}
		}
		
		private void OnExitPlane()
		{
			if (TabView.GetSelectedTab() == 0)
			{
				BottomMenuAnchor.SetActive(true);
			}
		}
	}
}
