/*
 * Fills a reward showcase panel from an event's showcase list and then shows it, while Hide closes
 * it again. ShowcaseReward clears the old entries under the view's content root and pauses the
 * activity log widgets in the scene. For each showcase element it asks EventUIFactory for a prefab
 * matching the reward type, parents it, fills the localized subtitles and static background, then
 * sets the name and dynamic art according to that type. Last it sets the panel subtitle and the
 * optional external link button. Hide undoes the pause, so the two calls are meant to be paired.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PRIDEREN.Data;
using Lorrorio.Tween;
using Lorrorio.Localization;
using Lorrorio.Core;
using System.Linq;
using PRIDEREN.Model;
using PRIDEREN.View;

namespace PRIDEREN.Controller
{
	public class EventRewardShowcaseController : MonoBehaviour 
	{
		[SerializeField] private RewardShowCaseView _rewardShowCaseView;

	#region Public Methods
		/// <summary>
		/// Needs gameEvent.RewardShowcase to be a list, since its Count drives the loop. The url
		/// local is captured by the link button's click handler further down.
		/// </summary>
		public void ShowcaseReward(GameEvent gameEvent)
		{
			List<ShowcaseElementData> elements = gameEvent.RewardShowcase;
			string url = gameEvent.RewardShowcaseURL;

			// clear all previous children
			foreach (Transform child in _rewardShowCaseView.ContentRoot)
			{
				// Unity's Destroy takes effect at the end of the frame, so the old children are
				// still under ContentRoot while the new entries are added after them in this call.
				Destroy(child.gameObject);
			}

			// FindObjectsOfType returns only active objects, so inactive widgets, or widgets
			// created later, are not paused here.
			ActivityLogWidgetMultipleViewBase[] widgets = GameObject.FindObjectsOfType<ActivityLogWidgetMultipleViewBase>();
			for (int nWidget = 0; nWidget < widgets.Length; nWidget++)
			{
				widgets[nWidget].paused = true;
			}

			// then instantiate all items and put them as children to our content.
			for (int i = 0; i < elements.Count; i++)
			{
				ShowcaseElementData element = elements[i];

				GameObject instance = EventUIFactory.Instance.CreateShowcaseEntry(element.RewardShowcase.RewardType);

				// Passing false for worldPositionStays keeps the prefab's local layout relative to
				// the content root.
				instance.transform.SetParent(_rewardShowCaseView.ContentRoot, false);

				// The entry prefab must carry a RewardShowcaseEntryView component, or the field
				// assignments below fail.
				RewardShowcaseEntryView view = instance.GetComponent<RewardShowcaseEntryView>();

				view.SubtitleTop.text = Localization.GetString(element.ShowcaseSubtitleTop);
				view.SubtitleMiddle.text = Localization.GetString(element.ShowcaseSubtitleMiddle);
				view.SubtitleBottom.text = Localization.GetString(element.ShowcaseSubtitleBottom);


				// set static background first
				ArtManager.RequestRawImageSprite(element.Background, view.StaticBackground, Constants.kBackgroundSubPath + element.Background);

				// see if it's a currency or a card/planeswalker/product
				switch (element.RewardShowcase.RewardType)
				{
					// The three currency cases show the bare amount, for example an Amount of 250
					// shows "250".
					case RewardType.CurrencySoft:
						view.Name.text = string.Format("{0}",  element.RewardShowcase.Amount.ToString());
						break;
					case RewardType.CurrencyHard:
						view.Name.text = string.Format("{0}",  element.RewardShowcase.Amount.ToString());
						break;
					case RewardType.CurrencyElite:
						view.Name.text = string.Format("{0}",  element.RewardShowcase.Amount.ToString());
						break;
					case RewardType.ClaimableReward:
						// A missing product leaves the name empty and only the static background
						// set. A product that is found must carry ProductStoreData.
						Entity p = ApplicationContextProxy.StaticDatabaseLocator.Get<global::PRIDEREN.Data.IProductDatabase>().GetProduct(element.RewardShowcase.ProductId);

						if (p != null)
						{
							ProductStoreData productStore = p.GetComponent<ProductStoreData>();

							view.Name.text = Localization.GetString(productStore.NameLocKey);

							// set dynamic background from booster background or product banner
							if (!string.IsNullOrEmpty(productStore.BoosterBackground))
							{
								ArtManager.RequestRawImageSprite(productStore.BoosterBackground, view.DynamicBackground, Constants.kBoosterIngredientsSubPath + productStore.BoosterBackground);
							}
							else
							{
								ArtManager.RequestRawImageSprite(productStore.ProductBanner, view.DynamicBackground, Constants.kBackgroundSubPath + productStore.ProductBanner); 
							}
						}
						else
						{
							view.Name.text = string.Empty;
						}

						break;
					// The factory has no case for BoxProduct, so this entry is built from the
					// currency prefab. The box name is turned into a localization key by replacing
					// spaces with underscores, so "Starter Box" becomes "Starter_Box".
					case RewardType.BoxProduct:
						// use event UI Factory background image to fill card img
						view.DynamicBackground.texture = EventUIFactory.Instance.RandomCardRewardBG;
						PRIDEREN.Data.Entity box = ApplicationContextProxy.StaticDatabaseLocator.Get<global::PRIDEREN.Data.IBoxDatabase>().GetBox(element.RewardShowcase.ProductId);
						view.Name.text = Localization.GetString(box.Name.Replace(' ', '_'));
						break;
					case RewardType.UniqueCard:
						Entity card = ApplicationContextProxy.StaticDatabaseLocator.Get<global::PRIDEREN.Data.ICardDatabase>().GetCard(element.RewardShowcase.ProductId);  
						CardData cardData = card.GetComponent<CardData>();
						CardArtData art = card.GetComponent<CardArtData>();
						// Card art is loaded masked to the entry's mask rect size, using the art's
						// HandFullRect, and a path built from the card's series and art id.
						ArtManager.RequestRawImageTextureWithMask(art, view.DynamicBackground, view.Mask.rectTransform, view.Mask.rectTransform.sizeDelta, art.HandFullRect, ArtManager.GetCardArtPath(cardData.Series.ToString(), art.ArtId), null);
						view.Name.text = Localization.GetString(cardData.Title);
						break;
					case RewardType.Planeswalker:
						Entity planeswalker = ApplicationContextProxy.StaticDatabaseLocator.Get<global::PRIDEREN.Data.IPlaneswalkerDatabase>().GetPlaneswalker(element.RewardShowcase.ProductId);
						PlaneswalkerData planeswalkerData = planeswalker.GetComponent<PlaneswalkerData>();

						// Same masked art request as for cards, but the art path comes from the
						// planeswalker's series and art id.
						ArtManager.RequestRawImageTextureWithMask(planeswalkerData.Art, view.DynamicBackground, view.Mask.rectTransform, view.Mask.rectTransform.sizeDelta, planeswalkerData.Art.HandFullRect, ArtManager.GetPlaneswalkerArtPath(planeswalkerData.Series, planeswalkerData.Art.ArtId), null);

						view.Name.text = Localization.GetString(planeswalkerData.Name);
						break;
				}
			}

			// set titles
			_rewardShowCaseView.Subtitle.text = Localization.GetString(gameEvent.RewardShowcaseSubtitle);

			// set external link
			if (string.IsNullOrEmpty(url))
			{
				_rewardShowCaseView.ExternalLink.gameObject.SetActive(false);
			}
			else
			{
				_rewardShowCaseView.ExternalLink.gameObject.SetActive(true);

				// Clearing the old listeners keeps repeated calls from stacking handlers that
				// would also open URLs from earlier events.
				_rewardShowCaseView.ExternalLink.onClick.RemoveAllListeners();
				_rewardShowCaseView.ExternalLink.onClick.AddListener(() =>
					{
						Application.OpenURL(url);
					});
			}

			// The panel is activated only after every entry, the subtitle and the link are set.
			_rewardShowCaseView.gameObject.SetActive(true);
		}

		public void Hide()
		{
			_rewardShowCaseView.gameObject.SetActive(false);

			// This unpauses every active widget it finds, whether or not ShowcaseReward paused it.
			ActivityLogWidgetMultipleViewBase[] widgets = GameObject.FindObjectsOfType<ActivityLogWidgetMultipleViewBase>();
			for (int nWidget = 0; nWidget < widgets.Length; nWidget++)
			{
				widgets[nWidget].paused = false;
			}
		}
	#endregion
	}
}
