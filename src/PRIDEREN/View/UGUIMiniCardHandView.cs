/*
 * Mirrors a list of full card views as a strip of small card icons and plays the mana-trail
 * effects that fly into them. RefreshCards keeps a pool of mini views that grows on demand, reuses
 * views by index and hides the leftovers, so view i always tracks the full card view at index i.
 * DoDistributeMana and ShowTrailToMiniCardView switch off ShouldAutoUpdateManaProgress on the card
 * controller's hand view, so refreshes stop overwriting the fill bars while trails animate.
 * WaitForAllTrails switches it back on and asks the player controller for a view update once every
 * trail has arrived.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.UI;
using PRIDEREN.Context;
using PRIDEREN.Controller;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using PathologicalGames;
using UnityEngine;

namespace PRIDEREN.View
{
	public class UGUIMiniCardHandView : MonoBehaviour
	{
		[SerializeField]
		private float _delayBetweenTrails = 0.15f;

		[SerializeField]
		private bool _hideTypes = false;

		[SerializeField]
		private Transform _cardsRoot;

		[SerializeField]
		protected RectTransform _animationParent;

		/// <summary>
		/// Not read or written by anything in this class.
		/// </summary>
		protected bool refreshingView = false;

		/// <summary>
		/// Pooled views, matched by index to the list passed to SetCards. Entries are hidden when
		/// unused and never removed.
		/// </summary>
		protected List<UGUIMiniCardView> _cardViews = new List<UGUIMiniCardView>();
		public List<UGUIMiniCardView> CardViews
		{
			get { return _cardViews; }
		}

		private bool _shouldAutoUpdateManaProgress = true;
		public bool ShouldAutoUpdateManaProgress
		{
			get { return _shouldAutoUpdateManaProgress; }
			set { _shouldAutoUpdateManaProgress = value; }
		}

		public bool IsHideTypes() {
			return _hideTypes;
		}

		public UGUIMiniCardView GetMiniCardView(Card card)
		{
			// Returns null when no mini view currently holds this card.
			return CardViews.Find(cv => cv.Card == card);
		}

		public void SetCards(List<UGUICardView> cards)
		{
			RefreshCards(cards);
		}

		/// <summary>
		/// Example: with 5 pooled views and 3 cards, views 0 to 2 are filled and views 3 and 4 are
		/// hidden by the final loop. With 7 cards, two new views are created from the factory.
		/// </summary>
		private void RefreshCards(List<UGUICardView> cards)
		{
			int i = 0;
			for (; i < cards.Count; i++)
			{
				Card card = cards[i].Card;
				UGUIMiniCardView cardView;

				if (_cardViews.Count <= i)
				{
					cardView = SingletonBehaviour<UGUIViewFactory>.Instance.CreateMiniCardView();
					// Passing false keeps the prefab's local layout values under the cards root
					// instead of preserving its world position.
					cardView.transform.SetParent(_cardsRoot, false);
					_cardViews.Add(cardView);
				}
				else
				{
					cardView = _cardViews[i];
				}
					
				// The mini view starts out following the full view's own active state. A null card
				// hides it again further down.
				cardView.SetVisible(cards[i].gameObject.activeSelf);
				cardView.SetDestination(cards[i]);
					
				// Sibling order drives the layout, so view i must sit at child index i to line up
				// with the full card list.
				if (cardView.transform.GetSiblingIndex() != i)
				{
					cardView.transform.SetSiblingIndex(i);
				}

				if (card == null)
				{
					cardView.SetVisible(false);
				}
				else
				{
					cardView.SetCard(card);

					// Progress is read from the ability card's Mana component. The displayed card
					// may differ from that ability card.
					Card cardMana = card.GetAbilityCard();
					Mana mana = cardMana.GetComponent<Mana>();

					// When auto-update is off, a trail animation owns the fill bars and the values
					// here would jump ahead of it.
					if (null != mana && ShouldAutoUpdateManaProgress)
					{
						cardView.SetProgress(mana.Progress, mana.AwakenProgress, mana.StoredManaProgress);
					}
                    
					cardView.SetDisable(card.Castable.AutoCastEnabled == false);
					// The sprite set here is replaced by SetHasNoTarget just below, which picks
					// the icon from all of the ability card's types.
					cardView.SetType(card.Data.Types[0]);

					cardView.SetHasNoTarget();

					if (!IsHideTypes()) {

						cardView.SetHasRaidReady();
						cardView.SetHasAddendum();
						cardView.SetHasSpectacleMana();

					}

					// Runs after SetCard in the same pass, so SetCard's awaken and stored-mana
					// checks see the unknown image state left by the previous refresh.
					cardView.SetTypeUnknown(_hideTypes);
				}
			}

			for (; i < _cardViews.Count; i++)
			{
				_cardViews[i].SetVisible(false);
			}
		}

        /// <summary>
        /// The cards argument only bounds the count. Each mini view recomputes its state from the
        /// card it already holds.
        /// </summary>
        public void UpdateHasTargetVFX(List<UGUICardView> cards)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                if (_cardViews.Count <= i)
                { 
                    break;   
                }
                UGUIMiniCardView cardView = _cardViews[i];
                cardView.SetHasNoTarget();
            }
        }
		public void UpdateHasUncastableVFX(List<UGUICardView> cards)
		{
			for (int i = 0; i < cards.Count; i++)
			{
				if (_cardViews.Count <= i)
				{ 
					break;   
				}
				UGUIMiniCardView cardView = _cardViews[i];
				cardView.setUncastable();
			}
		}

		public void UpdateHasRaidReadyVFX(List<UGUICardView> cards)
		{
			for (int i = 0; i < cards.Count; i++)
			{
				if (_cardViews.Count <= i)
				{ 
					break;   
				}
				UGUIMiniCardView cardView = _cardViews[i];
				cardView.SetHasRaidReady();
				cardView.SetHasAddendum();
				cardView.SetHasSpectacleMana();
			}
		}

		/// <summary>
		/// Unlocked views ignore the parent CanvasGroup's settings. Locked views inherit them.
		/// Every view needs a CanvasGroup component.
		/// </summary>
		public void Lock(bool isLocked)
		{	
			foreach (UGUIMiniCardView miniCardView in _cardViews)
			{
				miniCardView.GetComponent<CanvasGroup>().ignoreParentGroups = !isLocked;
			}
		}

		/// <summary>
		/// Does nothing when no mini view holds the card. Trail sources are gem positions when a
		/// match is given, otherwise sourceCardPosition, and the trail colour follows the same
		/// choice.
		/// </summary>
		public IEnumerator DoDistributeMana(int startIndex, int manaGained, Card card, Match match, int direction, Vector3 sourceCardPosition, GemType color = GemType.Colorless, int totalManaToDistribute = 0)
		{						
			UGUIMiniCardView cardView = _cardViews.Find(view => view.Card == card);
			if (null != cardView)
			{
				card.Controller.CardController.MiniCardHandView.ShouldAutoUpdateManaProgress = false;
				BoardView boardView = FindObjectOfType<BoardView>();

				List<CoreTask> tasks = new List<CoreTask>();

				Vector3 offset = new Vector3(0, 0, 0);
                bool bFirstMana = true;
                GemType eGemType = (match != null) ? match.Type : color;

				// Example: startIndex 2, manaGained 4 and a 3-gem match give indices 2, 3, 4, 5,
				// which wrap to 2, 0, 1, 2.
				for (int i = startIndex; i < startIndex + manaGained; i++)
				{
					int actualIndex = i;
					if (match != null && actualIndex >= match.Gems.Count)
					{
						actualIndex = actualIndex % match.Gems.Count;
					}

					Vector3 manaPosition = ((match != null) ? boardView.GridPointToWorldPosition(match.Gems[actualIndex]) : sourceCardPosition);

					// The position goes through the board camera to viewport space and back. The z
					// is then forced onto the animation layer's plane.
					Vector3 viewPortPoint = boardView.BoardCamera.WorldToViewportPoint(manaPosition);
					manaPosition = boardView.BoardCamera.ViewportToWorldPoint(viewPortPoint);

					manaPosition.z = _animationParent.position.z;					

					Vector3 destination = cardView.transform.position + offset;

					SingletonBehaviour<GameSFXFactory>.Instance.PlayManaTrail(eGemType);
					Transform trail = SingletonBehaviour<BoardViewFactory>.Instance.CreateManaTrail(eGemType, manaPosition);
					trail.SetParent(_animationParent, false);
					trail.transform.position = manaPosition + offset;

					MoveWithRandomBezierCurve mover = trail.GetComponent<MoveWithRandomBezierCurve>();
                    // Only the first trail to launch gets the popup listener, so one "+N" text
                    // appears per distribution regardless of how many trails fly.
                    if (bFirstMana)
                    {
                        bFirstMana = false;

                        mover.OnReachDestination.AddListener((GameObject obj) =>
                        {
                            UGUIDamageText manaText = SingletonBehaviour<UGUIViewFactory>.Instance.CreateManaText(eGemType);
                            Vector3 textPosition = destination;
                            // Shifts the text toward x = 0 by 0.8 view widths. Example:
                            // destination x = 3 and width 1 give x = 2.2.
                            textPosition.x -= (cardView.GetViewWidth() * 0.8f) * Mathf.Sign(textPosition.x);
                            manaText.transform.position = textPosition;
                            manaText.SetBackgroundVisible(false);
                            manaText.SetText(string.Format("{0}", manaGained.ToString("+#;-#")));

                            float manaIntensity = card.Controller.CardController.Player.Planeswalker.MatchBonusPool.GetManaIntensity(eGemType);
                            // Mathf.Lerp clamps the intensity to 0..1. Intensity 0 gives scale
                            // 0.75 and alpha 0.5, and 1 gives 1.25 and 1.5.
                            float scale = Mathf.Lerp(0.75f, 1.25f, manaIntensity);
                            manaText.transform.localScale = scale * Vector3.one;

                            float alpha = Mathf.Lerp(0.5f, 1.5f, manaIntensity);
                            manaText.SetAlpha(alpha);
                        });
                    }

					CoreTask task = CoreTask.Wrap(mover.MoveToTarget(destination, direction));
					StartCoroutine(task);

					// Each arriving trail adds one unit of mana to the view and returns to the
					// pool two seconds later.
					mover.OnReachDestination.AddListener(obj =>
					{
						StartCoroutine(cardView.DoAnimateGainMana(1));
						StartCoroutine(DespawnAfterSeconds(obj.transform, 2.0f));
					});

					tasks.Add(task);
				}

				// This single wait runs after all trails have been launched in the same frame.
				// WaitForAllTrails is then started without waiting for it.
				yield return new WaitForSeconds(_delayBetweenTrails);

				StartCoroutine(WaitForAllTrails(tasks, card.Controller));
			}

			yield break;
		}

		/// <summary>
		/// Polls once per frame until every task reports Done, then waits one extra frame before
		/// restoring auto-update. An empty list finishes after two frames.
		/// </summary>
		IEnumerator WaitForAllTrails(List<CoreTask> tasks, PlayerController playerController)
		{
			bool isDone = false;
			while (!isDone)
			{
				isDone = true;
				foreach (CoreTask task in tasks)
				{
					if (!task.Done)
					{
						isDone = false;
						break;
					}
				}
				yield return null;
			}

			yield return null;

			playerController.CardController.MiniCardHandView.ShouldAutoUpdateManaProgress = true;
			playerController.UpdateView(false);
		}

		private IEnumerator DespawnAfterSeconds(Transform target, float duration)
		{
			yield return new WaitForSeconds(duration);

			// Despawns through the VFX pool, so trails must have been spawned from that pool.
			PoolManager.Pools[Constants.kVFXPoolName].Despawn(target);
		}

		/// <summary>
		/// Single colourless trail version of DoDistributeMana. On arrival it flashes the drain
		/// marker instead of adding mana.
		/// </summary>
		public IEnumerator ShowTrailToMiniCardView(Vector3 origin, Card card, int direction)
		{
			UGUIMiniCardView cardView = _cardViews.Find(view => view.Card == card);
			if (null != cardView)
			{
				card.Controller.CardController.MiniCardHandView.ShouldAutoUpdateManaProgress = false;
				BoardView boardView = FindObjectOfType<BoardView>();

				Vector3 manaPosition = origin;

				Vector3 viewPortPoint = boardView.BoardCamera.WorldToViewportPoint(manaPosition);
				manaPosition = boardView.BoardCamera.ViewportToWorldPoint(viewPortPoint);

				manaPosition.z = _animationParent.position.z;

                SingletonBehaviour<GameSFXFactory>.Instance.PlayManaTrail(GemType.Colorless);
				Transform trail = SingletonBehaviour<BoardViewFactory>.Instance.CreateManaTrail(GemType.Colorless, manaPosition);
				trail.SetParent(_animationParent, false);
				trail.transform.position = manaPosition;

				MoveWithRandomBezierCurve mover = trail.GetComponent<MoveWithRandomBezierCurve>();

				Vector3 destination = cardView.transform.position;

				CoreTask task = CoreTask.Wrap(mover.MoveToTarget(destination, direction));
				StartCoroutine(task);

				mover.OnReachDestination.AddListener(obj =>
					{
						StartCoroutine(cardView.DoAnimateDrainMana());
						StartCoroutine(DespawnAfterSeconds(obj.transform, 2.0f));
					});

				List<CoreTask> tasks = new List<CoreTask>();
				tasks.Add(task);

				StartCoroutine(WaitForAllTrails(tasks, card.Controller));
			}


			yield break;
		}
	}
}
