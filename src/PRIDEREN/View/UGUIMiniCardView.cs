/*
 * Shows one card as a small icon: a mana fill bar, a type or unknown icon, optional awaken and
 * stored-mana bars, and ready or state markers. The owning hand view feeds it through SetCard,
 * SetDestination, SetProgress and the SetHas… calls. Update then reacts to a full fill bar on its
 * own each frame. SetDestination links the view to its full card view and points the transition
 * tween there. CloneView copies the icon onto the animation layer and aims the copy's tween from
 * this icon to that full view.
 */
using System.Collections;
using Lorrorio;
using Lorrorio.Core;
using Lorrorio.Tween;
using PRIDEREN.Context;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	public class UGUIMiniCardView : MonoBehaviour {

		[SerializeField]
		private Image _imageProgress;

		[SerializeField]
		private Image _imageType;

		[SerializeField]
		private Image _imageUnknown;

		[SerializeField]
		private GameObject _disableAutoCast;

		[SerializeField]
		private GameObject _manaFull;

        [Header("Card Icon States")]
        [SerializeField]
        private GameObject m_pRaidReady;

        [SerializeField]
        private GameObject m_pSpectacleReady;

        [SerializeField]
        private GameObject m_pAddendumReady;

        [Header("---")]

        [SerializeField]
		private GameObject _manaDrained;

		[SerializeField]
		[ShowName]
		private TweenGroup _transitionTween;

		[SerializeField]
		[ShowName]
		private TweenGroup _showTween;

		[SerializeField]
		[ShowName]
		private TweenGroup _hideTween;

		[SerializeField]
		[ShowName]
		private TweenGroup _readyTween;

		/// <summary>
		/// Only one clone exists at a time. CloneView destroys the previous one before making a new
		/// one.
		/// </summary>
		private UGUIMiniCardView _clone;

		private Card _card;
		public Card Card { get { return _card; } }

		private UGUICardView _largeCardView;

		/// <summary>
		/// Set by SetHasNoTarget. Nothing in this class reads it.
		/// </summary>
		private bool _runningNoTargetAnimation;
		private float _noTargetTimer;

		private CanvasGroup _canvasGroup;

		// Awaken display
		[Header("Awaken"), SerializeField]
		private Image _awakenProgress;

		// StoredMana display
		[Header("StoredMana"), SerializeField]
		private Image _storedManaProgress;

		void Awake()
		{
			// Awake requires a CanvasGroup on the same object. Hide and the hand view's Lock both
			// depend on it.
			_canvasGroup = GetComponent<CanvasGroup>();
			_canvasGroup.ignoreParentGroups = false;
		}

		/// <summary>
		/// Requires a card to be set. Once the main bar reads exactly 1 the ready tween is kept
		/// playing, and the mana-full marker is cleared when the bar drops below 1.
		/// </summary>
		void Update()
		{
			if (_imageProgress.fillAmount == 1.0f)
			{
				if (_manaFull.activeSelf != _card.Castable.AutoCastEnabled)
				{
					_manaFull.SetActive(_card.Castable.AutoCastEnabled && _card.Castable.HasValidTarget);
				}
				if (! _readyTween.IsPlaying) {
					_readyTween.PlayGroup ();
				}
			}
			else if (_manaFull.activeSelf)
			{
				_manaFull.SetActive(false);
			}
		}

		/// <summary>
		/// The extra bars appear only when the card has that mana kind and the unknown-type image
		/// is not currently shown. A null card leaves every bar as it was.
		/// </summary>
		public void SetCard(Card card)
		{
            _card = card;
            if (_card != null)
            {
                if (_awakenProgress != null)
                {
                    if (_imageUnknown != null && _imageUnknown.isActiveAndEnabled)
                    {
                        _awakenProgress.gameObject.SetActive(false);
                    }
                    else
                    {
                        _awakenProgress.gameObject.SetActive(_card.Mana.HasAwaken);
                    }
                }

                if (_storedManaProgress != null)
                {
                    if (_imageUnknown != null && _imageUnknown.isActiveAndEnabled)
                    {
                        _storedManaProgress.gameObject.SetActive(false);
                    }
                    else
                    {
                        _storedManaProgress.gameObject.SetActive(_card.Mana.HasStoredMana);
                    }
                }
            }                
		}

		/// <summary>
		/// Aims every transition tween step at the full view's type icon. CloneView and
		/// ShowFullscreen require this to have been called first.
		/// </summary>
		public void SetDestination(UGUICardView destination)
		{
			_largeCardView = destination;

			foreach (TweenParameter param in _transitionTween.tweenParameter)
			{
				param.destinationTarget = _largeCardView.GetCardTypeTransform();
			}
		}

		public void SetProgress(float progress, float awakenProgress, float storedManaProgress)
		{
			if (null != _imageProgress)
			{
				_imageProgress.fillAmount = progress;
			}

            // While the card type is hidden, the awaken and stored-mana bars keep their old fill
            // and only the main bar moves.
            if (_imageUnknown == null || !_imageUnknown.isActiveAndEnabled)
            {
                if (null != _awakenProgress)
                {
                    _awakenProgress.fillAmount = awakenProgress;
                }

                if (_storedManaProgress != null)
                {
                    _storedManaProgress.fillAmount = storedManaProgress;
                }
            }
		}

		public void SetVisible(bool visible)
		{
			// Compares against activeInHierarchy, so a view under an inactive parent still gets
			// SetActive(true) each time it is shown.
			if (visible && !this.gameObject.activeInHierarchy)
			{
				gameObject.SetActive(true);
			}
			else if (!visible && this.gameObject.activeInHierarchy)
			{
				gameObject.SetActive(false);
			}
		}

		public void SetType(CardType type)
		{
			if (null != _imageType)
			{
				_imageType.sprite = IconFactory.Instance.GetCardTypeIcon(type, Rarity.Common);
			}
		}

		public void SetTypeUnknown(bool flag)
		{
			if (null != _imageType)
			{
				_imageType.enabled = !flag;
			}

			if (null != _imageUnknown)
			{
				_imageUnknown.enabled = flag;
			}
		}

		public void SetDisable(bool noAutoCast)
		{
			_disableAutoCast.SetActive(noAutoCast);
		}

		public void SetHasNoTarget()
		{
			// Judges the ability card rather than the displayed card. A ready card with no valid
			// target shows the no-target colour and icon.
			Card card = _card.GetAbilityCard();
			_runningNoTargetAnimation = card.Castable.IsReadyToCast && !card.Castable.HasValidTarget;
			if (_runningNoTargetAnimation)
			{
				_imageType.color = Constants.kNoTargetColor;
				_imageType.sprite = IconFactory.Instance.GetNoTargetIcon(card.Data.Types);
			}
			else
			{
				_imageType.color = Constants.kTargetColor;
				Sprite sprite =  IconFactory.Instance.GetCardTypeIcon(card.Data.Types, Rarity.Common);
				_imageType.sprite = sprite;
			}
		}
		public void setUncastable()
		{
			Card card = _card.GetAbilityCard();
			// Same icon swap as SetHasNoTarget, driven by whether the ability card carries an
			// Uncastable component.
			if (card.GetComponent<Uncastable>() != null)
			{
				_imageType.color = Constants.kNoTargetColor;
				_imageType.sprite = IconFactory.Instance.GetNoTargetIcon(card.Data.Types);
			}
			else
			{
				_imageType.color = Constants.kTargetColor;
				Sprite sprite =  IconFactory.Instance.GetCardTypeIcon(card.Data.Types, Rarity.Common);
				_imageType.sprite = sprite;
			}
		}

		public void SetHasRaidReady()
		{
            GameUtility.UpdateCardDisplayRaid(m_pRaidReady, _card);
        }

        public void SetHasSpectacleMana()
        {
            GameUtility.UpdateCardDisplaySpectacle(m_pSpectacleReady, _card);
        }

        public void SetHasAddendum()
        {
            GameUtility.UpdateCardDisplayAddendum(m_pAddendumReady, _card);
        }

		public void CloneView()
		{
			if (_clone != null)
			{
				Destroy(_clone.gameObject);
			}

			GameObject cloneObject = Instantiate(this.gameObject) as GameObject;
			_clone = cloneObject.GetComponent<UGUIMiniCardView>();

			// The clone leaves the layout group, so its size is taken from the LayoutElement's
			// preferred size. It also needs a RectTransform and a LayoutElement.
			RectTransform cloneTransform = (_clone.transform as RectTransform);
			LayoutElement cloneLayoutElement = _clone.GetComponent<LayoutElement>();

			cloneTransform.SetParent(GameContext.Instance.AnimationParent, false);
			cloneTransform.position = this.transform.position;
			cloneTransform.sizeDelta = new Vector2
				(
					cloneLayoutElement.preferredWidth, 
					cloneLayoutElement.preferredHeight
				);

			foreach (TweenParameter param in _clone._transitionTween.tweenParameter)
			{
				param.startTarget = this.transform;
			}

			// Hides the full view's type icon group while the clone tweens toward it. Nothing here
			// makes it visible again.
			_largeCardView.GetCardTypeTransform().parent.gameObject.SetActive(false);
		}

		public UGUIMiniCardView Clone
		{
			get { return _clone; }
		}

		public void ShowFullscreen()
		{
			_largeCardView.OnHelpClick();
		}

		/// <summary>
		/// Fills the first bar that still has room: main, then awaken, then stored mana. Example:
		/// main fill 0.5, amount 1 and converted cost 4 give 0.75.
		/// </summary>
		public IEnumerator DoAnimateGainMana(int amount)
		{
			if (_imageProgress.fillAmount < 1.0f)
			{
				float startFillAmount = _imageProgress.fillAmount;
				float endFillAmount = startFillAmount + (float)amount / (float)_card.Mana.ConvertedCastingCost;

				float time = 0.0f;
				// With duration at 0 the eased loop is skipped, and the fill lands on
				// endFillAmount in the same frame.
				float duration = 0.0f;

				while (time < duration)
				{
					time += Time.deltaTime;

					float percent = time/duration;
					float value = Interpolate.Ease(Interpolate.EaseType.EaseInOutQuad).Invoke(percent);

					_imageProgress.fillAmount = Mathf.Lerp (startFillAmount, endFillAmount, value);

					yield return null;
				}
				_imageProgress.fillAmount = endFillAmount;
			}
			else if(_card.Mana.HasAwaken)
			{
				float startFillAmount = _awakenProgress.fillAmount;
				float endFillAmount = startFillAmount + (float)amount / (float)_card.Mana.Cost.Awaken;

				float time = 0.0f;
				float duration = 0.0f;

				while (time < duration)
				{
					time += Time.deltaTime;

					float percent = time/duration;
					float value = Interpolate.Ease(Interpolate.EaseType.EaseInOutQuad).Invoke(percent);

					_awakenProgress.fillAmount = Mathf.Lerp (startFillAmount, endFillAmount, value);

					yield return null;
				}
				_awakenProgress.fillAmount = endFillAmount;
			}
			else if(_card.Mana.HasStoredMana)
			{
				float startFillAmount = _storedManaProgress.fillAmount;
				float endFillAmount = startFillAmount + (float)amount / (float)_card.Mana.Cost.StoredMana;

				float time = 0.0f;
				float duration = 0.0f;

				while (time < duration)
				{
					time += Time.deltaTime;

					float percent = time/duration;
					float value = Interpolate.Ease(Interpolate.EaseType.EaseInOutQuad).Invoke(percent);

					_storedManaProgress.fillAmount = Mathf.Lerp (startFillAmount, endFillAmount, value);

					yield return null;
				}
				_storedManaProgress.fillAmount = endFillAmount;
			}

			yield break;
		}

		public IEnumerator DoAnimateDrainMana()
		{
			_manaDrained.SetActive(true);

			yield return new WaitForSeconds(0.6f);

			_manaDrained.SetActive(false);
		}

		public void Hide(bool value)
		{
			// Changes only alpha. The view stays active and keeps its layout slot.
			_canvasGroup.alpha = (value) ? 0.0f : 1.0f;
		}
        
		/// <summary>
		/// Returns 0 for a plain Transform. DoDistributeMana's text offset then collapses onto the
		/// card position.
		/// </summary>
		public float GetViewWidth()
		{
			RectTransform rectTransform = transform as RectTransform;
			if (rectTransform != null)
			{
				return rectTransform.GetWidth();
			}
			return 0.0f;
		}
	}
}
