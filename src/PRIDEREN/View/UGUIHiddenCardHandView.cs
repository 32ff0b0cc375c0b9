/*
 * A hand view for cards the player cannot see. It shows every card face down without shield counts
 * and creates hidden card views through the view factory. Only when a card is about to be cast
 * does its cover come off, before the base animation runs.
 */
using System.Collections;

using PRIDEREN.Model;
using PRIDEREN.Service;

using Lorrorio.Core;
using Lorrorio.Tween;

using UnityEngine;

namespace PRIDEREN.View
{
	public class UGUIHiddenCardHandView : UGUICardHandViewBase
    {
		[SerializeField][ShowName]
		private TweenGroup _putCardInHandTween;
		[SerializeField][ShowName]
		private TweenGroup _moveHandInScreen;

		public override void SetCards(System.Collections.Generic.List<Card> cards)
		{
			base.SetCards(cards);

			// Goes over the views in _cardViews after the base call, forcing the back cover on and
			// shield counts off for each.
			for (int i=0; i < _cardViews.Count; ++i)
			{
				_cardViews[i].SetBackCoverVisibilty(true);
				_cardViews[i].SetShieldCountVisibility(false);
			}
		}

		#region Override methods
		protected override UGUICardView CreateCardView()
		{
			UGUICardView newCardView = SingletonBehaviour<UGUIViewFactory>.Instance.CreateHiddenCardView();

			newCardView.SetBackCoverVisibilty(true);
			newCardView.SetExileButtonVisibility(false);
			newCardView.SetTransformButtonVisibility(false);
			newCardView.SetToHandSize();

			return newCardView;
		}

		public override IEnumerator DoAnimatePreCast(Card card, CardVisualAidSettings pCardVisualAidSettings)
		{
			// Cards are matched by reference. If no view holds this card, the base animation still
			// runs and no cover changes.
			UGUICardView cardView = _cardViews.Find(cv => cv.Card == card);

			if (cardView != null)
			{
				cardView.SetBackCoverVisibilty(false);
			}

			// The base enumerator is returned directly instead of yielded. The cover is therefore
			// removed as soon as this method is called, before the coroutine first advances.
			return base.DoAnimatePreCast(card, pCardVisualAidSettings);
		}
		#endregion
    }
}
