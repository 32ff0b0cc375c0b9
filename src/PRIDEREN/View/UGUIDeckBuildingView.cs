using System.Collections.Generic;
using PRIDEREN.Events;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// The deck-building screen's tabs: a tab turned on raises OnChangeTabEvent with its index, and
	/// OnHideTabsEvent hides or shows them.
	/// </summary>
	public class UGUIDeckBuildingView : MonoBehaviour
	{
		[SerializeField] private GameObject _tabsRoot;
		[SerializeField] private List<Toggle> _tabs = new List<Toggle>();

		private DeckBuildingEventDispatcher _eventDispatcher;

		public DeckBuildingEventDispatcher EventDispatcher
		{
			get { return _eventDispatcher; }
			set
			{
				if (_eventDispatcher != null)
					_eventDispatcher.OnHideTabsEvent.RemoveListener(OnHideTabs);
				_eventDispatcher = value;
				_eventDispatcher.OnHideTabsEvent.AddListener(OnHideTabs);
			}
		}

		private void Awake()
		{
			for (int i = 0; i < _tabs.Count; i++)
			{
				int index = i;
				_tabs[i].onValueChanged.AddListener(on => { if (on) _eventDispatcher.OnChangeTabEvent.Invoke(index); });
			}
		}

		private void OnHideTabs(bool hide)
		{
			_tabsRoot.SetActive(!hide);
		}
	}
}
