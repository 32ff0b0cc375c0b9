using System.Collections.Generic;
using Lorrorio.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// A fullscreen carousel: shows one of the cells handed to it at a time, its previous and next
	/// buttons move through them and raise OnIndexChange, and the caller adds the action buttons
	/// under it. Cells wait under HiddenRoot until shown.
	/// </summary>
	public class UGUIFullscreenView : MonoBehaviour
	{
		[SerializeField] private Transform _hiddenRoot;
		[SerializeField] private Transform _cellRoot;
		[SerializeField] private TextMeshProUGUI _title;
		[SerializeField] private Button _closeButton;
		[SerializeField] private Button _previousButton;
		[SerializeField] private Button _nextButton;
		[SerializeField] private Transform _buttonRoot;
		[SerializeField] private Button _buttonPrefab;
		[SerializeField] private Button _iconButtonPrefab;

		private readonly UnityEvent _onIndexChange = new UnityEvent();
		private readonly List<GameObject> _cells = new List<GameObject>();
		private readonly List<Button> _buttons = new List<Button>();
		private int _currentIndex;
		private bool _open;

		public UnityEvent OnIndexChange { get { return _onIndexChange; } }
		public Transform HiddenRoot { get { return _hiddenRoot; } }
		public Button CloseButton { get { return _closeButton; } }

		private void Awake()
		{
			_previousButton.onClick.AddListener(() => SetIndex(_currentIndex - 1));
			_nextButton.onClick.AddListener(() => SetIndex(_currentIndex + 1));
		}

		public bool IsOpen()
		{
			return _open;
		}

		/// <summary>
		/// Takes the cells in place of the ones shown before, which are destroyed.
		/// </summary>
		public void Show(List<GameObject> cells, int index, bool animated)
		{
			for (int i = 0; i < _cells.Count; ++i)
				if (_cells[i] != null && !cells.Contains(_cells[i]))
					Destroy(_cells[i]);
			_cells.Clear();
			_cells.AddRange(cells);
			for (int i = 0; i < _cells.Count; ++i)
				_cells[i].transform.SetParent(_cellRoot, false);

			_open = true;
			gameObject.SetActive(true);
			ShowIndex(Mathf.Clamp(index, 0, Mathf.Max(0, _cells.Count - 1)));
		}

		public void Hide()
		{
			_open = false;
			gameObject.SetActive(false);
		}

		private void ShowIndex(int index)
		{
			_currentIndex = index;
			for (int i = 0; i < _cells.Count; ++i)
				_cells[i].SetActive(i == index);
			_previousButton.gameObject.SetActive(index > 0);
			_nextButton.gameObject.SetActive(index < _cells.Count - 1);
		}

		private void SetIndex(int index)
		{
			if (index < 0 || index >= _cells.Count || index == _currentIndex)
				return;
			ShowIndex(index);
			_onIndexChange.Invoke();
		}

		public GameObject GetGameObjectAtCurrentIndex()
		{
			return _cells.Count > 0 ? _cells[_currentIndex] : null;
		}

		public void SetTitle(string key)
		{
			_title.text = Localization.GetString(key);
		}

		public void DeleteButtons()
		{
			for (int i = 0; i < _buttons.Count; ++i)
				Destroy(_buttons[i].gameObject);
			_buttons.Clear();
		}

		/// <summary>
		/// An icon button carries no label.
		/// </summary>
		public void AddButton(string label, bool icon, UnityAction onClick)
		{
			Button button = Instantiate(icon ? _iconButtonPrefab : _buttonPrefab);
			button.transform.SetParent(_buttonRoot, false);
			button.gameObject.SetActive(true);
			TextMeshProUGUI text = button.GetComponentInChildren<TextMeshProUGUI>();
			if (text != null)
				text.text = label;
			button.onClick.AddListener(onClick);
			_buttons.Add(button);
		}
	}
}
