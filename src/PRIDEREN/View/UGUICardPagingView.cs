/*
 * Keeps the whole card list and a current page index. Show swaps the list in, and every page
 * change, whether from Show or from the two buttons, goes through ShowPage. ShowPage clamps the
 * index, gives that page's slice to the selection list, and updates the page label and both
 * buttons.
 */
using System.Collections.Generic;
using Lorrorio.UI;
using PRIDEREN.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// Cards a page at a time in a selection list, with previous and next buttons and the page
	/// number; its information panel can be hidden.
	/// </summary>
	public class UGUICardPagingView : MonoBehaviour
	{
		[SerializeField] private UISelectionList _selectionList;
		[SerializeField] private int _pageSize = 8;
		[SerializeField] private Button _previousButton;
		[SerializeField] private Button _nextButton;
		[SerializeField] private TextMeshProUGUI _pageText;
		[SerializeField] private GameObject _information;

		private List<CollectionCard> _cards = new List<CollectionCard>();
		private int _page;

		private void Awake()
		{
			_previousButton.onClick.AddListener(() => ShowPage(_page - 1));
			_nextButton.onClick.AddListener(() => ShowPage(_page + 1));
		}

		private int PageCount
		{
			// Ceiling division with a floor of one page, so an empty list still has page 0. For
			// example, 17 cards at 8 per page give (17+7)/8 = 3 pages, and 0 cards give 1.
			get { return Mathf.Max(1, (_cards.Count + _pageSize - 1) / _pageSize); }
		}

		public void Show(List<CollectionCard> cards, bool firstPage)
		{
			_cards = cards;
			gameObject.SetActive(true);
			// Keeping the page clamps the old index to the new count, so a shorter list opens on
			// its last page.
			ShowPage(firstPage ? 0 : Mathf.Min(_page, PageCount - 1));
		}

		private void ShowPage(int page)
		{
			_page = Mathf.Clamp(page, 0, PageCount - 1);
			int start = _page * _pageSize;
			// The last page takes only what remains. With 17 cards, page 2 starts at 16 and takes
			// 1; an empty list takes 0 cards from index 0.
			_selectionList.Replace(_cards.GetRange(start, Mathf.Min(_pageSize, _cards.Count - start)));
			_pageText.text = (_page + 1) + "/" + PageCount;
			_previousButton.interactable = _page > 0;
			_nextButton.interactable = _page < PageCount - 1;
		}

		public void HideInformation()
		{
			_information.SetActive(false);
		}
	}
}
