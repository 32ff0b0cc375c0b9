/*
 * Shows a full-screen panel for one planeswalker. InitData fills the art, abilities, level, name,
 * username and mana from the model, and Show plays the opening tween. Hide and CastAbility both
 * close the panel through the HideAnimation coroutine. Show turns
 * EffectController.CanShowEffectHelpPopup off, and Hide or a finished cast turns it back on.
 * Ability buttons start locked and are enabled per index through SetAbilityUnlocked. Listeners get
 * the planeswalker when the panel opens and on alternate-form toggles, and get the ability index
 * only after the close animation has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using PRIDEREN.Events;
using PRIDEREN.Effects;
using UnityEngine.Events;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using System;
using PRIDEREN.Model;
using PRIDEREN.Data;
using Lorrorio.Localization;
using Lorrorio.Tween;

namespace PRIDEREN.View
{
    /// <summary>
    /// Raised with the planeswalker after ShowAlternateForm has refreshed the panel to show the
    /// other form.
    /// </summary>
    public class OnShowAlternateFormEvent : UnityEvent<Planeswalker>
    {
    }
    /// <summary>
    /// Raised with the planeswalker after ShowAlternateForm has refreshed the panel back to the
    /// model's own form.
    /// </summary>
    public class OnHideAlternateFormEvent : UnityEvent<Planeswalker>
    {
    }

    public class UGUIPlaneswalkerFullscreenView : MonoBehaviour
    {
        #region properties
        public IGameEventDispatcher Dispatcher { get; set; }

        // -- Serialized Fields --
        [SerializeField]
        private GameObject _root;
        [SerializeField]
        private RawImage _imageBackground;
        [SerializeField]
        private Slider _slider;
        [SerializeField]
        private List<Button> _abilityButtons;
        [SerializeField]
        private TweenGroup _showTween;
        [SerializeField]
        private TweenGroup _hideTween;
        [SerializeField]
        private UGUIPlaneswalkerInfoView _infoView;
        [SerializeField]
        private TextMeshProUGUI _level;
        [SerializeField]
        private TextMeshProUGUI _name;
        [SerializeField]
        private TextMeshProUGUI _username;
        [SerializeField]
        private ManaColorBg _mana;
        [SerializeField]
        private GameObject _transformButtonContainer;

        // -- Fields --
        private readonly Rect _defaultUV = new Rect(0, 0, 1, 1);

        private OnCastClickEvent _onCastClickEvent = new OnCastClickEvent();
        private OnShowFullscreenEvent _onShowFullscrenEvent = new OnShowFullscreenEvent();
        private OnShowAlternateFormEvent _onShowAlternateFormEvent = new OnShowAlternateFormEvent();
        private OnHideAlternateFormEvent _onHideAlternateFormEvent = new OnHideAlternateFormEvent();

        private Planeswalker _planeswalker;

        /// <summary>
        /// Flipped by each ShowAlternateForm call. True means the panel displays the other form
        /// while the model's AlternateFormActive keeps its own value.
        /// </summary>
        private bool _showingAlternateForm;

        /// <summary>
        /// Set while HideAnimation runs. Hide returns early while it is set, so the close tween is
        /// not started twice.
        /// </summary>
        private bool _animatingHide;
        #endregion properties

        public OnCastClickEvent OnClickAbilityEvent { get { return _onCastClickEvent; } }

        public OnShowFullscreenEvent OnShowFullscreenEvent { get { return _onShowFullscrenEvent; } }
        public OnShowAlternateFormEvent OnShowAlternateFormEvent { get { return _onShowAlternateFormEvent; } }
        public OnHideAlternateFormEvent OnHideAlternateFormEvent { get { return _onHideAlternateFormEvent; } }
        
        private void Start()
        {
            // Every ability button is locked until SetAbilityUnlocked enables it for the current
            // planeswalker.
            foreach (var button in _abilityButtons)
            {
                button.interactable = false;
            }
        }

        public void Show()
        {
            EffectController.CanShowEffectHelpPopup = false;
            _root.SetActive(true);
            _showTween.PlayGroup();
        }

        public void Hide()
        {
            if (_animatingHide) return;

            var encounter = ApplicationContextProxy.Encounter;

            // While a tutorial popup is showing and its data blocks the planeswalker view, the
            // panel stays open. Help popups stay disabled too, because this return comes before
            // they are re-enabled.
            if (encounter != null && encounter.CurrentTutorial != null 
                && encounter.CurrentTutorial.Data.BlockInputs != null 
                && ApplicationContextProxy.Encounter.CurrentTutorial.ShowingPopup() 
                && encounter.CurrentTutorial.Data.BlockInputs.Contains(EncounterTutorialBlockInputData.PlaneswalkerView))
            {
                return;
            }
            StartCoroutine(HideAnimation());
            // Re-enabled as soon as the close tween starts, not when it ends.
            EffectController.CanShowEffectHelpPopup = true;
        }

        IEnumerator HideAnimation()
        {
            _animatingHide = true;
            yield return StartCoroutine(_hideTween.PlayAndWait());
            // The root is deactivated only after the tween has finished, so the hide tween plays
            // on visible objects.
            _root.SetActive(false);
            _animatingHide = false;
        }

        public void InitData(Planeswalker planeswalker, int levelShown, string username)
        {
            _planeswalker = planeswalker;

            _onShowFullscrenEvent.Invoke(planeswalker);
            // Playable planeswalkers load the art id with "_alpha" appended, shown over the whole
            // texture. Others load the base art cropped to HandFullRect. With no art, the image
            // keeps its previous texture.
            if (_planeswalker.Art != null)
            {
                if (_planeswalker.Data.Playable)
                {
                    var alphaArtId = _planeswalker.Art.ArtId + "_alpha";

                    _imageBackground.uvRect = _defaultUV;
                    ArtManager.RequestRawImageSprite(alphaArtId, _imageBackground, ArtManager.GetPlaneswalkerArtPath(_planeswalker.Data.Series, alphaArtId));
                }
                else
                {
                    ArtManager.RequestFramedRawImage(_planeswalker.Art, ArtManager.GetPlaneswalkerArtPath(_planeswalker.Data.Series, _planeswalker.Art.ArtId), _imageBackground, _planeswalker.Art.HandFullRect);
                }
            }

            _infoView.SetManaModifiers(planeswalker.MatchBonusPool);
            _infoView.SetAbilities(planeswalker, false);

            _level.text = string.Format(Localization.GetString(Constants.kLocGeneralLevelKey), levelShown);
            _name.text = planeswalker.LocalizedName;

            if(!string.IsNullOrEmpty(username))
            {
                _username.text = string.Format(Localization.GetString("GameScene_Username_as"), username);
            }
            else
            {
                _username.text = string.Empty;
            }

            _mana.Setup(_planeswalker.Data.Mana, false);

            // The transform button only appears for planeswalkers that have an alternate form.
            _transformButtonContainer.SetActive(_planeswalker.HasAlternateForm);
        }

        public void SetAbilityUnlocked(int index, bool unlocked, bool abilityExists, bool currentPlaneswalker)
        {
            // An index past the end of the list, or a null button, is ignored.
            if (null != _abilityButtons && _abilityButtons.Count > index && null != _abilityButtons[index])
            {
                // A button is interactable only when it is unlocked and this is the current
                // planeswalker. If abilityExists is false, the button is hidden whatever its
                // interactable state.
                _abilityButtons[index].interactable = currentPlaneswalker ? unlocked : false;
                _abilityButtons[index].gameObject.SetActive(abilityExists);
            }
        }
        public void SetMana(int value, int max)
        {
            if (null != _slider)
            {
                // For example, SetMana(3, 7) puts the slider at 3 on a 0 to 7 range and writes
                // "3/7" into the first Text found under the slider.
                _slider.minValue = 0;
                _slider.maxValue = max;
                _slider.value = value;

                var text = _slider.GetComponentInChildren<Text>();
                text.text = string.Format("{0}/{1}", value, max);
            }
        }

        public void CastAbility(int index)
        {
            StartCoroutine(CastAbilityAfterHide(index));
        }

        private IEnumerator CastAbilityAfterHide(int index)
        {
            // This calls HideAnimation directly rather than Hide, so neither the _animatingHide
            // guard nor the tutorial block applies. The cast event fires only after the tween has
            // finished and the root is inactive.
            yield return StartCoroutine(HideAnimation());

            if (_onCastClickEvent != null)
            {
                _onCastClickEvent.Invoke(index, _planeswalker);
            }

            EffectController.CanShowEffectHelpPopup = true;
        }

        public enum ArtSize
        {
            Deck,
            Preview,
        }

        public void ShowAlternateForm()
        {
            // Example: the model starts with AlternateFormActive false. The first call sets
            // showing to true, flips the model to true for the refresh and the event, then sets it
            // back to false. The second call sets showing to false and refreshes with false.
            _showingAlternateForm = !_showingAlternateForm;

            // While showing, the model's flag is flipped so the art, abilities and name below are
            // read from the other form.
            if(_showingAlternateForm)
                _planeswalker.AlternateFormActive = !_planeswalker.AlternateFormActive;

            if (_planeswalker.Art != null)
            {
                if (_planeswalker.Data.Playable)
                {
                    var alphaArtId = _planeswalker.Art.ArtId + "_alpha";

                    _imageBackground.uvRect = _defaultUV;
                    ArtManager.RequestRawImageSprite(alphaArtId, _imageBackground, ArtManager.GetPlaneswalkerArtPath(_planeswalker.Data.Series, alphaArtId));
                }
                else
                {
                    ArtManager.RequestFramedRawImage(_planeswalker.Art, ArtManager.GetPlaneswalkerArtPath(_planeswalker.Data.Series, _planeswalker.Art.ArtId), _imageBackground, _planeswalker.Art.HandFullRect);
                }
            }

            _infoView.SetAbilities(_planeswalker, false);
            _name.text = _planeswalker.LocalizedName;

            if (_showingAlternateForm)
            {
                _onShowAlternateFormEvent.Invoke(_planeswalker);
                // Restores the model's flag after listeners have run, so the alternate form is
                // only active during the refresh and the event.
                _planeswalker.AlternateFormActive = !_planeswalker.AlternateFormActive;
            }
            else
            {
                // Hiding does no flip, so the refresh above showed the model's actual form.
                _onHideAlternateFormEvent.Invoke(_planeswalker);
            }
        }
    } 
}
