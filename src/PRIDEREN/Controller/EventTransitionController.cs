/*
 * Keeps track of the selected tab index, starting at 0, and moves to a new tab by retargeting the
 * first parameter of a tween group to that tab's node. The tween is either played or, when
 * immediate, updated straight to time 1. Asking for the current tab does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.Data;
using Lorrorio.Tween;

namespace PRIDEREN.Controller
{
	public class EventTransitionController : MonoBehaviour
	{
		[SerializeField] private List<Transform> _tabTweenNodes;
		[SerializeField] private Transform _tabContentView;
		[SerializeField] private TweenGroup _moveTabTween;

		private int _currentTab = 0;

		public void GoToTab(int tabIndex, bool immediate = false)
		{
			if (_currentTab != tabIndex)
			{
				// now set targets right.
				_moveTabTween.tweenParameter[0].destinationTarget = _tabTweenNodes[tabIndex];

				// Play animation 
				if (immediate)
				{
					_moveTabTween.UpdateTime(1f);
				}
				else
				{
					_moveTabTween.PlayGroup();
				}

				_currentTab = tabIndex;
			}
		}

		public int GetTab()
		{
			return _currentTab;
		}
	}
}
