using System.Collections.Generic;
using UnityEngine;

namespace PRIDEREN.View
{
	/// <summary>
	/// One dot a page, copied from the first dot; the selected page's dot is lit.
	/// </summary>
	public class PagingDotsView : MonoBehaviour
	{
		[SerializeField] private OnOffView _dotSample;

		private readonly List<OnOffView> _dots = new List<OnOffView>();

		public void InitPageCount(int count)
		{
			if (_dots.Count == 0)
				_dots.Add(_dotSample);
			while (_dots.Count < count)
			{
				OnOffView dot = Instantiate(_dotSample);
				dot.transform.SetParent(_dotSample.transform.parent, false);
				_dots.Add(dot);
			}
			for (int i = 0; i < _dots.Count; i++)
				_dots[i].gameObject.SetActive(i < count);
			SelectPage(0);
		}

		public void SelectPage(int page)
		{
			for (int i = 0; i < _dots.Count; i++)
				_dots[i].IsOn = i == page;
		}
	}
}
