using UnityEngine;
using UnityEngine.UI;
using Solmevio.Utils;
using System.Collections.Generic;
using PRIDEREN.Data;
using TMPro;
using PRIDEREN.Events;
using PRIDEREN.Utilities;
using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.PresentationHelpers;
using PRIDEREN.Model;

namespace PRIDEREN.View
{
	/// <summary>
	/// This view shows the drop chance of each booster products.
	/// </summary>
	public class UGUIDropChancePopupView
		: AutoReferenceMonoBehaviour
	{
		#region Serialized

		/// <summary>
		/// The text widget showing the name of this product.
		/// </summary>
		[Header("Product")]
		[SerializeField]
		private TextMeshProUGUI m_textTitle;

		#endregion

		#region Serialized - Rarity

		/// <summary>
		/// The placeholder for rarity view
		/// </summary>
		[Header("Rarity")]
		[ContextMenuItem("UpdateRarityView", "UpdateRarityView")]
		[SerializeField]
		private UGUIDropChanceRarityView m_pRaritySample;

		/// <summary>
		/// The rarity widgets filled for the current page.
		/// </summary>
		[Tooltip("To generate, Left-click the m_pRaritySample field in Inspector and select UpdateRarityView")]
		[IgnoreAutoReference]
		[SerializeField]
		private List<UGUIDropChanceRarityView> m_lRarityView;
		#endregion

		#region Serialized - Bonus

		/// <summary>
		/// The object containing the bonus card, not displayed if none.
		/// </summary>
		[Header("Bonus")]
		[SerializeField]
		private GameObject m_pBonusCard;

		/// <summary>
		/// GameObject for pages (enabled only if >1 page)
		/// </summary>
		[SerializeField]
		private GameObject m_pPagesContent;

		/// <summary>
		/// Placeholder image for page
		/// </summary>
		[SerializeField]
		private Image m_imagePageSample;

		/// <summary>
		/// Text widget showing the bonus card count and rarity.
		/// </summary>
		[SerializeField]
		private TextMeshProUGUI m_textBonusCard;

		#endregion

		#region Serialized - Events

		/// <summary>
		/// When user click and release on the close button, we trigger an event <see cref="DropChancePopupEvents.Close"/>.
		/// </summary>
		[Header("Events")]
		[IgnoreAutoReference]
		[SerializeField]
		private DropChancePopupEventDispatcher m_pEventDispatcher;

		#endregion

		#region Cache

		/// <summary>
		/// One page per distinct non-hidden booster product data.
		/// </summary>
		private DropChancePageData[] m_vPages;

		/// <summary>
		/// Spawned pages images. Allocated length is same as m_vPages.
		/// </summary>
		private Image[] m_vPagesSpawned;

		/// <summary>
		/// Current index in m_vPages.
		/// </summary>
		private int m_iCurrentPage;
		#endregion

		#region Public Methods

		/// <summary>
		/// Fills the popup with the drop chances of the given product.
		/// </summary>
		/// <param name="pProduct"></param>
		/// <param name="iProductAmount"></param>
		public void SetProduct(Product pProduct, int iProductAmount)
		{
			if (m_textTitle != null)
			{
				string pTitle = Localization.GetString(pProduct.Name);
				// The amount suffix appears only above one, e.g. " x3" for three products.
				if (iProductAmount > 1)
					pTitle += " x" + iProductAmount;

				m_textTitle.text = pTitle;
			}

			#region Convert Product to Pages. Also find hiddenbooster which count as Bonus.
			Dictionary<string, DropChancePageData> dPages = new Dictionary<string, DropChancePageData>();

			/// Total bonus cards contained in this Product, by rarity.
			Dictionary<Rarity, int> dBonusCards = new Dictionary<Rarity, int>();

			foreach (BoosterProduct pBoosterProduct in pProduct.GetBoosterProducts())
			{
				BoosterProductData pBoosterData = pBoosterProduct.Data;
				// Hidden boosters become bonus cards instead of pages. Only single-card hidden
				// boosters are counted; any others are logged and left out of both.
				if (pBoosterData.HideBoosterInCount)
				{
					/// It's a Bonus!
					if (pBoosterData.NbCards == 1)
					{
						Dictionary<Rarity, float> bonusCards = GameUtility.CalculateDropChance(pBoosterData, 1);

						// Starting from Masterpiece as the upper bound, the bonus is filed under
						// the lowest rarity value that has an entry in the drop chance result.
						Rarity minimumCardRarity = Rarity.Masterpiece;
						foreach (var entry in bonusCards)
						{
							if (entry.Key < minimumCardRarity)
							{
								minimumCardRarity = entry.Key;
							}
						}
						int iTotalBonusCard = 0;
						dBonusCards.TryGetValue(minimumCardRarity, out iTotalBonusCard);

						// Bonus counts scale with the amount: three products, each holding one
						// hidden single-card booster, add 3 to that rarity.
						iTotalBonusCard += pBoosterData.NbCards * iProductAmount;
						dBonusCards[ minimumCardRarity ] = iTotalBonusCard;
					}
					else
					{
						Debug.LogWarning("A hidden booster contains more than 1 card in pack! We cant consider this nor as normal booster nor as bonus.");
					}
				}
				else
				{
					// Boosters sharing a data Id merge into one page and their card counts add up.
					// For example, two 5-card boosters with the same Id give one page with
					// m_iCardCount 10.
					DropChancePageData pPageData;
					dPages.TryGetValue(pBoosterData.Id, out pPageData);

					if (pPageData == null)
					{
						pPageData = new DropChancePageData();
						pPageData.m_pData = pBoosterData;
					}
					dPages[pBoosterData.Id] = pPageData;
					pPageData.m_iCardCount += pBoosterProduct.GetNbCards();
				}
			}

			m_vPages = new DropChancePageData[dPages.Count];
			int iPageIndex = 0;
			foreach (var pEntry in dPages)
			{
				DropChancePageData pPageInfo = pEntry.Value;
				m_vPages[iPageIndex++] = pPageInfo;

				// The chance is computed over every card of this data in the whole purchase. For
				// example, 10 cards per product times 3 products gives 30.
				int iTotalCard = iProductAmount * pPageInfo.m_iCardCount;

				pPageInfo.m_dResult = GameUtility.CalculateDropChance(pPageInfo.m_pData, iTotalCard);
			}
			#endregion

			SetBonusCards(dBonusCards);

			// Runs after m_vPages is filled, because the indicator count comes from its length.
			SetTotalPages(m_vPages.Length);

			if (m_vPages.Length > 0)
				SetPageIndex(0);
		}

		/// <summary>
		/// Called by SetProduct. Bonus cards come from hidden booster products.
		/// </summary>
		/// <param name="dBonusCards"></param>
		protected void SetBonusCards(Dictionary<Rarity, int> dBonusCards)
		{
			if (m_pBonusCard != null)
			{
				if (dBonusCards.Count > 0)
				{
					m_pBonusCard.SetActive(true);
				}
				else
				{
					m_pBonusCard.SetActive(false);
				}
			}

			if (m_textBonusCard != null && dBonusCards.Count > 0)
			{
				string bonusStr = Localization.GetString("Shop_DropChance_BonusRare");
				var entry = dBonusCards.GetEnumerator();
				entry.MoveNext();
				string rarity = Localization.GetString("Card_Rarity_" + entry.Current.Key);
				m_textBonusCard.text = string.Format(bonusStr, entry.Current.Value, rarity);
			}
		}

		/// <summary>
		/// Indicators from an earlier product are destroyed first, so repeated calls do not stack
		/// them. With one page or fewer, no indicators are made and m_vPagesSpawned stays null.
		/// </summary>
		protected void SetTotalPages(int iTotalPages)
		{
			if (m_pPagesContent != null)
			{
				if (iTotalPages > 1)
				{
					m_pPagesContent.SetActive(true);
				}
				else
				{
					m_pPagesContent.SetActive(false);
				}
			}

			// Delete the Spawned 'm_vPagesSpawned' if any
			//
			if (m_vPagesSpawned != null)
			{
				foreach (Image pImage in m_vPagesSpawned)
				{
					if (pImage != null)
					{
						Destroy(pImage.gameObject);
					}
				}
				m_vPagesSpawned = null;
			}

			// Find the sample 'm_imagePageSample' in the parent, copy it and put copied objects to the right.
			//
			if (iTotalPages > 1)
			{
				m_vPagesSpawned = new Image[iTotalPages];

				if (m_imagePageSample != null)
				{
					// The sample stays hidden as a template. Copies are inserted from its sibling
					// index onward, so they appear in page order where the sample sits.
					m_imagePageSample.gameObject.SetActive(false);
					int iSiblingIndex = m_imagePageSample.transform.GetSiblingIndex();
					Transform pParent = m_imagePageSample.transform.parent;

					for (int i = 0; i < iTotalPages; i++)
					{
						Image pPageImageCopy = Instantiate(m_imagePageSample);
						Transform pPageImageCopyTransform = pPageImageCopy.transform;
						pPageImageCopyTransform.SetParent(pParent);
						pPageImageCopyTransform.SetSiblingIndex(iSiblingIndex + i);
						pPageImageCopyTransform.localPosition = Vector3.zero;
						pPageImageCopyTransform.localScale = Vector3.one;
						pPageImageCopy.gameObject.SetActive(true);
						m_vPagesSpawned[i] = pPageImageCopy;
					}
				}
			}
		}

		/// <summary>
		/// The Carousel page control.
		/// </summary>
		/// <param name="iIndex"></param>
		public void SetPageIndex(int iIndex)
		{
			// SetProduct must run first, since it builds m_vPages.
			if (m_vPages == null)
			{
				Debug.LogError("Null m_vPages, failed to init? Can not set page without pages.");
				return;
			}

			m_iCurrentPage = iIndex;
			DropChancePageData pPageData = m_vPages[iIndex];
			Dictionary<Rarity, float> dResult = pPageData.m_dResult;
			// Every rarity widget stays visible. A rarity missing from this page's result shows as
			// zero.
			foreach (UGUIDropChanceRarityView pRarityView in m_lRarityView)
			{
				if (pRarityView != null)
				{
					float fPercentage;
					if (dResult.TryGetValue(pRarityView.GetRarity(), out fPercentage))
					{
						pRarityView.SetPercentage(fPercentage);
						pRarityView.gameObject.SetActive(true);
					}
					else
					{
						pRarityView.SetPercentage(0.0F);
						pRarityView.gameObject.SetActive(true);
					}
				}
			}

			if (m_vPagesSpawned != null)
			{
				for (int i = 0; i < m_vPagesSpawned.Length; i++)
				{
					Image pPageImage = m_vPagesSpawned[i];
					float fAlpha;
					// The current page indicator is fully opaque and all others are drawn at half
					// alpha.
					if (i == iIndex)
						fAlpha = 1.0F;
					else
						fAlpha = 0.5F;

					Color pPageColor = pPageImage.color;
					pPageColor.a = fAlpha;
					
					pPageImage.color = pPageColor;
				}
			}
		}

		public void OnClickNextPage()
		{
			// Wraps around: going next from the last page returns to page 0.
			int iNextIndex = m_iCurrentPage + 1;
			if (iNextIndex >= m_vPages.Length)
				iNextIndex = 0;

			SetPageIndex(iNextIndex);
		}

		public void OnClickPreviousPage()
		{
			int iNextIndex = m_iCurrentPage - 1;
			// Going previous from page 0 jumps to the last page.
			if (iNextIndex < 0)
				iNextIndex = m_vPages.Length - 1;

			SetPageIndex(iNextIndex);
		}

		/// <summary>
		/// Close button. Trigger an Event.
		/// </summary>
		public void ClosePopup()
		{
			m_pEventDispatcher.TriggerEvent(DropChancePopupEvents.Close);
		}

		#endregion

		#region Inspector

		private void UpdateRarityView()
		{
		}
		#endregion

		#region Support Internal Class

		/// <summary>
		/// Holds one page per distinct booster data Id, with the card count summed over one
		/// product.
		/// </summary>
		private class DropChancePageData
		{
			/// <summary>
			/// Number of cards of this booster data in one product.
			/// </summary>
			public int m_iCardCount;

			/// <summary>
			/// The booster product data shown on this page.
			/// </summary>
			public BoosterProductData m_pData;

			/// <summary>
			/// Drop chance per rarity.
			/// </summary>
			public Dictionary<Rarity, float> m_dResult;
		}
		#endregion
	}
}
