/*
 * Shows the daily login reward calendar. RefreshView loads the widget's entries from the daily
 * rewards database once, sorts them by Index, and fills a today tile, a tomorrow tile, a full grid
 * and two tiles for the special reward. The profile's DailyRewardIndex and DailyRewardLastClaimed
 * decide which entry is today and whether it was already claimed; that flag is kept in a field
 * that SetView reads for every tile. Collecting today's tile queues a backend claim, waits for it,
 * publishes the rewards and redraws through RefreshView.
 */
using Lorrorio.Core.Extensions;
using Lorrorio.Localization;
using Lorrorio.Tween;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Service;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	public class ActivityLogWidgetDailyReward : ActivityLogWidgetViewBase
	{
		[SerializeField] private ActivityLogEventDispatcher	_eventDispatcher;
		
		[SerializeField] private GameObject					_itemPrefab;
		[SerializeField] private GridLayoutGroup			_grid;

		[SerializeField, ShowName] private TweenGroup		_expendTween;
		[SerializeField] private ActivityLogDailyRewardItemView _lastItemView;
		[SerializeField] private ActivityLogDailyRewardItemView _today;
		[SerializeField] private ActivityLogDailyRewardItemView _tomorrow;
		[SerializeField] private GameObject					 _arrows;
		[SerializeField] private ActivityLogDailyRewardItemView _lastDay;
		[SerializeField] private TextMeshProUGUI			_lastRewardName;
		[SerializeField] private TextMeshProUGUI			_lastRewardExplanation;
		[SerializeField] private TextMeshProUGUI			_dailyRewardTitle;


		/// <summary>
		/// Tracks the tween direction for ToggleCollapse.
		/// </summary>
		private bool				_expended;

		private IconFactory			_iconFactory;

		/// <summary>
		/// Built and sorted once; later refreshes reuse it.
		/// </summary>
		private List<Entity>		_entries;
		/// <summary>
		/// RefreshView sets this before any SetView call, since SetView uses it for each tile's
		/// state.
		/// </summary>
		private bool				_alreadyCollectedToday;

		public override void LoadContent()
		{
			_iconFactory = IconFactory.Instance;

			base.LoadContent();

			RefreshView();
		}

		private void RefreshView()
		{
			if(_entries == null)
			{
				_entries = new List<Entity>();

				ActivityLogDailyRewardData data = _entity.GetComponent<ActivityLogDailyRewardData>();
				IDailyRewardsDatabase database = ApplicationContextProxy.StaticDatabaseLocator.Get<IDailyRewardsDatabase>();
				foreach(string entry in data.Entries)
				{
					Entity dRewardEntity = database.GetDailyRewards(entry);
					_entries.Add(dRewardEntity);
				}
				// Ascending by Index; the code then indexes this list with DailyRewardIndex,
				// treating list position and day index as the same.
				_entries.Sort((Entity A, Entity B) =>
										{
											return A.GetComponent<DailyRewardsData>().Index.CompareTo(B.GetComponent<DailyRewardsData>().Index);
										});
			}

			System.DateTime now = NetworkTime.UtcTime();
			System.DateTime yesterday = now.Date;
			// Start of today (UTC) in Unix milliseconds, which is the unit
			// DailyRewardLastClaimed is compared in.
			long unixYesterday = (long)yesterday.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds * 1000L;

			// Any claim after the start of today counts as collected today. Once collected,
			// DailyRewardIndex already points at the next day, so today is index - 1.
			_alreadyCollectedToday = ApplicationContextProxy.UserProfile.DailyRewardLastClaimed > unixYesterday;
			int index = _alreadyCollectedToday ? ApplicationContextProxy.UserProfile.DailyRewardIndex - 1 : ApplicationContextProxy.UserProfile.DailyRewardIndex;
			// An index past the last entry logs an error and leaves every tile as it was.
			if(index >= _entries.Count)
			{
				Debug.LogError("daily reward index out of range index : " + index);
				return;
			}
			Entity currentEntity = _entries[index];
			
			// (index + 1) % 5 == 0 flags every fifth day: index 4 and 9 are special, index 3 is
			// not.
			SetView(_today, currentEntity, ((index + 1) % 5 == 0));


			++index;
			// On the last entry there is no tomorrow, so the tomorrow tile and the arrows are
			// hidden.
			if(index < _entries.Count)
			{
				Entity tomorrowEntity = _entries[index];

				SetView(_tomorrow, tomorrowEntity, ((index + 1) % 5 == 0));
			}
			else
			{
				_tomorrow.gameObject.SetActive(false);
				_arrows.SetActive(false);
			}

			// The grid is rebuilt from scratch on each refresh.
			_grid.gameObject.DestroyAllChildren();
			// Defaults to the last entry and ends as the last entry with more than one reward:
			// multi-reward entries at 6 and 13 of 20 give 13.
			int specialReward = _entries.Count - 1;
			for(int i = 0; i < _entries.Count; i++)
			{
				Entity entity = _entries[i];
			
				GameObject go = Instantiate(_itemPrefab);
				go.name = "Item_" + _grid.transform.childCount.ToString("00");
				go.transform.SetParent(_grid.transform, false);
				ActivityLogDailyRewardItemView view = go.GetComponent<ActivityLogDailyRewardItemView>();

				SetView(view, entity, ((i+1) % 5 == 0));

				RewardsData rData = entity.GetComponent<RewardsData>();
				if(rData.Rewards.Count > 1)
				{
					specialReward = i;
				}
			}

			Entity specialEntity = _entries[specialReward];
			// Both special tiles show reward 1 of that entry, so it needs at least two rewards,
			// including when no entry has several and the last is used.
			SetView(_lastItemView, specialEntity, true, 1);
			SetView(_lastDay, specialEntity, true , 1);

			// Title and art come from the last entry, while the subtitle's day number is
			// specialReward + 1, which can differ.
			DailyRewardsData lastDailyReward = _entries[_entries.Count - 1].GetComponent<DailyRewardsData>();

			// The title key ends with the current UTC month number, e.g. March gives
			// "ActivityLog_DailyReward_Title3".
			_dailyRewardTitle.text = Localization.GetString("ActivityLog_DailyReward_Title" + NetworkTime.UtcTime().Month.ToString());
			_lastRewardName.text = Localization.GetString(lastDailyReward.Title);
			_lastRewardExplanation.text = string.Format(Localization.GetString("ActivityLog_DailyReward_subtitle"), (specialReward + 1).ToString());
		

			ArtManager.RequestRawImageSprite(lastDailyReward.Texture, _lastItemView.Icon, "dailyrewards/" + lastDailyReward.Texture);
			ArtManager.RequestRawImageSprite(lastDailyReward.Texture, _lastDay.Icon, "dailyrewards/" + lastDailyReward.Texture);
		}

		/// <summary>
		/// Draws one tile from an entry: cancels its pending art loads, sets the icon for the
		/// chosen reward, picks complete, disabled or normal state, and for the main reward
		/// (rewardIndex 0) sets collect state and count; other indices show an extra-reward count.
		/// </summary>
		private void SetView(ActivityLogDailyRewardItemView view, Entity entity, bool special, int rewardIndex = 0)
		{
			RewardsData rData = entity.GetComponent<RewardsData>();
			DailyRewardsData dRewardData = entity.GetComponent<DailyRewardsData>();

			RewardData reward = rData.Rewards[rewardIndex];

			// Tiles are redrawn on every refresh, so older loads are cancelled before new ones are
			// stored.
			if(view.IconArtRequest != null)
			{
				view.IconArtRequest.Cancel();
				view.IconArtRequest = null;
			}
			if(view.BoosterArtRequest != null)
			{
				view.BoosterArtRequest.Cancel();
				view.BoosterArtRequest = null;
			}

			// Claimable rewards use product art: the booster background with a tinted middle icon
			// when present, else the product banner. A missing product leaves the icon unchanged.
			if(reward.RewardType == RewardType.ClaimableReward)
			{
				Entity product = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>().GetProduct(reward.ProductId);
				if(product != null)
				{
					ProductStoreData productStoreData = product.GetComponent<ProductStoreData>();

					if(!string.IsNullOrEmpty(productStoreData.BoosterBackground))
					{
						view.IconArtRequest = ArtManager.RequestRawImageSprite(productStoreData.BoosterBackground, view.Icon, Constants.kBoosterIngredientsSubPath + productStoreData.BoosterBackground);
						if(view.BoosterIcon != null)
						{
							view.BoosterIcon.gameObject.SetActive(true);
							view.BoosterArtRequest = ArtManager.RequestRawImageSprite(productStoreData.IconMiddle, view.BoosterIcon, Constants.kBoosterIngredientsSubPath + productStoreData.IconMiddle, IconFactory.Instance.GetBoosterColor(productStoreData.VaultType));
						}
					}
					else
					{
						view.IconArtRequest = ArtManager.RequestRawImageSprite(productStoreData.ProductBanner, view.Icon, Constants.kBackgroundSubPath + productStoreData.ProductBanner);
						if(view.BoosterIcon != null)
						{
							view.BoosterIcon.gameObject.SetActive(false);
						}
					}
				}
			}
			else
			{
				Rect spriteRect;
				Texture2D iconTexture = _iconFactory.GetRawRewardIcon(reward.RewardType, out spriteRect);

				view.SetIcon(iconTexture, spriteRect); 
			}

			System.DateTime now = NetworkTime.UtcTime().Date;
			int daysInTheMonth = System.DateTime.DaysInMonth(now.Year, now.Month);
			// Days left after today, one fewer once today is claimed, because DailyRewardIndex has
			// already moved on. On the 28th of a 30-day month with index 5 unclaimed, rest is 2
			// and entries past 7 are disabled; after claiming, index 6 with rest 1 gives the same
			// limit of 7.
			int restOfTheMonth = daysInTheMonth - now.Day;


			restOfTheMonth = _alreadyCollectedToday ? restOfTheMonth - 1 : restOfTheMonth;
			if(dRewardData.Index < ApplicationContextProxy.UserProfile.DailyRewardIndex)
			{
				view.SetComplete();
			}
			else if(dRewardData.Index > ApplicationContextProxy.UserProfile.DailyRewardIndex + restOfTheMonth)
			{
				view.SetDisabled();
			}
			else
			{
				view.SetNormal();
			}

			if(rewardIndex == 0)
			{
				// Earlier runtime listeners are cleared so repeated refreshes on the same view
				// keep at most one.
				view.CollectEvent.RemoveAllListeners();
				// Only the entry at DailyRewardIndex, and only before today's claim, gets a
				// collect listener.
				bool canCollectToday = dRewardData.Index == ApplicationContextProxy.UserProfile.DailyRewardIndex && !_alreadyCollectedToday;
				if(canCollectToday)
				{
					view.SetToCollect();

					var viewCopy = view;
					var entityCopy = entity;
					view.CollectEvent.AddListener(() => 
						{
							OnRewardCollected(viewCopy, entityCopy);
						});
				}

				// Hard, elite and None rewards show their amount; other types pass 0.
				if(reward.RewardType == RewardType.CurrencyHard ||
					reward.RewardType == RewardType.None ||
					reward.RewardType == RewardType.CurrencyElite)
				{
					view.SetCount(reward.Amount);
				}
				else
				{
					view.SetCount(0);
				}
			}
			else
			{
				view.SetExtraRewardCount(ApplicationContextProxy.UserProfile.DailyRewardIndex, dRewardData.Index);
			}

			view.SetSpecial(special);
		}

		/// <summary>
		/// Collapsing reverses the group, plays it backwards, then reverses again so the next
		/// expand plays forward.
		/// </summary>
		public void ToggleCollapse()
		{
			if(_expended)
			{
				_expendTween.ReverseAll();
				_expendTween.PlayGroup();
				_expendTween.ReverseAll();
				_expended = false;
			}
			else
			{
				_expendTween.PlayGroup();
				_expended = true;
			}
		}

		public void ShowInfo()
		{
			_eventDispatcher.TriggerEvent(ActivityLogEvents.DailyRewardInfo);
		}

		private void OnRewardCollected(ActivityLogDailyRewardItemView view, Entity entity)
		{
			StartCoroutine(ClaimDailyReward(view, entity));
		}

		private IEnumerator ClaimDailyReward(ActivityLogDailyRewardItemView view, Entity entity)
		{
			IServiceRequestFactory factory = ServiceRequestFactory.CreateFactory(ProfileService.ClaimDailyReward);

			view.SetLoading();

			BackendServiceRequestRepo repo = ApplicationContextProxy.BackendServiceRequestRepo;
			// The tile shows loading while the queued request runs; the loop checks once per frame
			// until the repo reports completion.
			int requestId = repo.QueueBackendServiceRequest(Localization.GetString("Event_Button_ClaimReward"), factory, new BackendServiceRequestSettings(true, false)
				{
					AllowCancelOnError = true,
					ShowWaitingPopup = true,
				});

			while(!repo.IsBackendServiceRequestCompleted(requestId))
			{
				yield return null;
			}

			// On success the entry's rewards replace RewardController.CurrentRewards before
			// OnClaimReward fires, then RefreshView redraws every tile from the profile; on
			// failure the tile returns to the collect state.
			if(repo.IsBackendServiceRequestSuccessful(requestId))
			{

				RewardController.CurrentRewards.Clear();
				RewardsData rData = entity.GetComponent<RewardsData>();
				RewardController.CurrentRewards.AddRange(rData.Rewards);

				ApplicationContext appContext = Object.FindObjectOfType<ApplicationContext>();
				MixpanelManager.Instance.TrackDailyReward(entity);
				MixpanelManager.Instance.RewardSource = "Daily";
				appContext.ApplicationDispatcher.TriggerEvent(global::PRIDEREN.Events.ApplicationEvents.OnClaimReward);
				view.SetComplete();

				RefreshView();
			}
			else
			{
				view.SetToCollect();
			}
		}
	}
}
