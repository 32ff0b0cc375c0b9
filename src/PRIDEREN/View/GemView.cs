/*
 * Drives the on-screen view of one board gem: its colored graphic, ability, support and energized
 * overlays, movement tweens, explosion markers, and the fullscreen card preview shown when a
 * player taps it. The board calls the DoAnimate coroutines and ResetGemAbilities to bring the view
 * in line with model state. Each of those stores its spawned object in a field that
 * ResetGemAbilities and the matching despawn coroutine later check and tear down. Visibility of
 * the base gem depends on two independent flags, one for normal hiding and one for animation
 * hiding, so either can hide it without undoing the other. Pointer handlers turn taps into help
 * requests and drags that leave the gem into swap requests sent to the parent BoardView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.Core.Extensions;
using Lorrorio.Tween;
using PRIDEREN.Context;
using PRIDEREN.Controller;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Lorrorio.UI;
using PRIDEREN.Data;
using CoreTask = Lorrorio.Core.CoreTask;

namespace PRIDEREN.View
{
    public class GemView : MonoBehaviour, IPointerClickHandler, IPointerExitHandler
    {
        #region [EDITOR INSPECTOR VARIABLES]
        /// <summary>
        /// Exposed in the inspector but not read or written by any method shown here; countdown
        /// text goes through ActivatedAbilityView instead.
        /// </summary>
        [SerializeField]
        private TextMesh _countdownMesh;
        /// <summary>
        /// Tween groups selected by GemTweenType in DoAnimateMove; their end positions are
        /// overwritten with the move destination before each play.
        /// </summary>
        [SerializeField, ShowName]
        private TweenGroup _tweenRefill;
        [SerializeField, ShowName]
        private TweenGroup _tweenSwap;
        [SerializeField, ShowName]
        private TweenGroup _tweenCollapse;

        /// <summary>
        /// Root of the explosion effect, switched off in Start and before every move, and switched
        /// on by ShowExplosion.
        /// </summary>
        [SerializeField] private GameObject _explosion;
        /// <summary>
        /// The eight neighbor markers of the explosion, named by their position in the 3x3 block
        /// around the gem; ShowExplosion turns off the ones that would fall outside the grid.
        /// </summary>
        [SerializeField] private GameObject TopLeft;
        [SerializeField] private GameObject TopMiddle;
        [SerializeField] private GameObject TopRight;
        [SerializeField] private GameObject MiddleRight;
        [SerializeField] private GameObject MiddleLeft;
        [SerializeField] private GameObject BottomLeft;
        [SerializeField] private GameObject BottomMiddle;
        [SerializeField] private GameObject BottomRight;
        /// <summary>
        /// Per-color tints applied to this gem's child sprites by SetGemType; a GemType with no
        /// case here gets white.
        /// </summary>
        [SerializeField] private Color _redExplosion;
        [SerializeField] private Color _greenExplosion;
        [SerializeField] private Color _blueExplosion;
        [SerializeField] private Color _whiteExplosion;
        [SerializeField] private Color _blackExplosion;
        [SerializeField] private Color _planeswalkerExplosion;
        #endregion
        #region [PRIVATE VARIABLES]
        private BoardView _boardView;
        /// <summary>
        /// Visibility is the AND of two flags: _hidden from SetHidden and _hiddenByAnimation from
        /// SetHiddenByAnimation, combined in UpdateVisibility.
        /// </summary>
        private bool _hidden;
        private bool _hiddenByAnimation;
        private GemType _type;

        /// <summary>
        /// Factory-made child objects. Each is null when absent, and the spawn and reset code tests
        /// that null to decide whether to create or remove it.
        /// </summary>
        private GameObject _gemGraphic;
        private GameObject _abilityGraphic;
        private GameObject _supportGraphic;
        /// <summary>
        /// Card view shown in the fullscreen help; it is cleared on every reset of the overlays and
        /// destroyed by the despawn coroutines.
        /// </summary>
        private UGUICardView _supportCardView;

        private GameObject _shieldGraphic;
        private GameObject _energizedGraphic;

        /// <summary>
        /// Cached once, in Start or on the first SetGemType, so it holds only the sprites that were
        /// children at that moment.
        /// </summary>
        private SpriteRenderer[] _sprites;

        private ActivatedAbilityView _abilityGemView;
        private GameObject _backdropInstance;
        /// <summary>
        /// Last support and activated ability spawned on this gem; ResetGemAbilities compares
        /// incoming values against these to decide whether to tear down the current overlay.
        /// </summary>
        private Support _currentSupportAbility;
        private ActivatedAbility _currentActivatedAbility;
        private VFXFactory _vfxFactory;

        /// <summary>
        /// Set while the fullscreen preview is growing, so a second open or a close in the same
        /// window is ignored.
        /// </summary>
        private bool _animating;
        /// <summary>
        /// True while the preview shows the other face of a double-sided card; CloseFullscreen uses
        /// it to flip back before hiding.
        /// </summary>
        private bool m_bIsFlipped;
        #endregion
        #region [PUBLIC VARIABLES]
        public UGUICardView SupportCardView
        {
            set { _supportCardView = value; }
            get { return _supportCardView; }
        }

        // If the gem is hidden
        public bool IsHidden
        {
            get { return _hidden; }
        }

        // If the gem is hidden because of an animation
        public bool IdHiddenByAnimation
        {
            get { return _hiddenByAnimation; }
        }

        // The GemType
        public GemType Type
        {
            get { return _type; }
        }
        #endregion

        /// <summary>
        /// _gemGraphic is still null here, so this only resets the flag and UpdateVisibility
        /// returns early.
        /// </summary>
        private void Awake()
        {
            SetHidden(false);
        }

        // Use this for initialization
        private void Start()
        {
            _vfxFactory = VFXFactory.Instance;
            _boardView = GetComponentInParent<BoardView>();
            _sprites = GetComponentsInChildren<SpriteRenderer>();
            _explosion.SetActive(false);
        }

        /// <summary>
        /// Greys out the gem's material when it has a graphic. The material property gives this
        /// renderer its own material instance, so other gems keep their color.
        /// </summary>
        public void SendToBackground(bool selectable)
        {
            if (_gemGraphic != null)
                _gemGraphic.GetComponent<Renderer>().material.color = Color.gray;
        }

        public void SetHiddenByAnimation(bool hidden)
        {
            _hiddenByAnimation = hidden;
            UpdateVisibility();
        }

        public void SetHidden(bool hidden)
        {
            _hidden = hidden;
            UpdateVisibility();
        }

        /// <summary>
        /// Does nothing until a gem graphic exists, and calls SetActive only when the computed
        /// visibility differs from the current state.
        /// </summary>
        private void UpdateVisibility()
        {
            if (_gemGraphic == null)
            {
                return;
            }

            bool visible = !_hidden && !_hiddenByAnimation;
            if (visible != _gemGraphic.activeInHierarchy)
            {
                _gemGraphic.SetActive(visible);
            }
        }

        /// <summary>
        /// Rebuilds the gem graphic only when the type changes or no graphic exists yet, so
        /// repeated calls with the same type cost nothing.
        /// </summary>
        public void SetGemType(GemType type)
        {
            // Always create it the first time...
            if (_type != type || _gemGraphic == null)
            {
                _type = type;

                if (_gemGraphic != null)
                {
                    // The old graphic is destroyed rather than recolored because the factory makes
                    // a distinct object per type.
                    Destroy(_gemGraphic);
                    _gemGraphic = null;
                }

                _gemGraphic = SingletonBehaviour<BoardViewFactory>.Instance.CreateGemGraphic(type);
                _gemGraphic.transform.SetParent(this.transform, false);
                // Placed before the overlay children, such as ability and support graphics, in the
                // transform order.
                _gemGraphic.transform.SetAsFirstSibling();

                // Change the color of particules to the good type
                Color color = Color.white;
                switch (type)
                {
                    case GemType.Black:
                        color = _blackExplosion;
                        break;
                    case GemType.White:
                        color = _whiteExplosion;
                        break;
                    case GemType.Red:
                        color = _redExplosion;
                        break;
                    case GemType.Blue:
                        color = _blueExplosion;
                        break;
                    case GemType.Green:
                        color = _greenExplosion;
                        break;
                    case GemType.Planeswalker:
                        color = _planeswalkerExplosion;
                        break;
                }
                
                // Filled lazily when this runs before Start has cached the sprites.
                if(_sprites == null)
                {
                    _sprites = GetComponentsInChildren<SpriteRenderer>();
                }

                if (_sprites != null)
                {
                    for (int i = 0, len = _sprites.Length; i < len; ++i)
                    {
                        if (_sprites[i] != null)
                        {
                            _sprites[i].color = color;
                        }
                    }
                }

            }
        }

        public void UpdateCountdown(int countdown)
        {
            if (_abilityGemView != null)
            {
                _abilityGemView.SetCountdown(countdown.ToString());
            }
        }

        public void UpdateShield(int shield)
        {
            if (_abilityGemView != null)
            {
                _abilityGemView.SetShield(shield, _supportCardView != null ? _supportCardView.Card : null);
            }
        }

        /// <summary>
        /// Any count above zero shows the reinforced state; zero or negative clears it.
        /// </summary>
        public void UpdateReinforce(int iReinforceCount)
        {
            if (_abilityGemView != null)
            {
                if (iReinforceCount > 0)
                {
                    _abilityGemView.SetReinforced(true);
                }
                else
                {
                    _abilityGemView.SetReinforced(false);
                }
            }
        }

        /// <summary>
        /// support must be non-null because its Card is read directly. Only vanguard cards can show
        /// ready, and only while they have ability charges left.
        /// </summary>
        public void UpdateVanguard(Support support)
        {
            if (_abilityGemView == null)
            {
                return;
            }

            if (support.Card.IsVanguard())
            {
                _abilityGemView.SetAbilityReady(support.Card.HasAbilityCharges());
            }
            else
            {
                _abilityGemView.SetAbilityReady(false);
            }
        }

        /// <summary>
        /// DoAnimateHint
        /// </summary>
        public IEnumerator DoAnimateHint()
        {
            // Fires the shine effect and finishes after one frame, so callers waiting on it do not
            // wait for the effect to end.
            if (_vfxFactory != null)
            {
                _vfxFactory.CreateGemShineAction(transform);
            }

            yield return null;
        }

        /// <summary>
        /// DoAnimateMove
        /// </summary>
        public IEnumerator DoAnimateMove(Vector3 destination, GemTweenType type)
        {
            // Hides any explosion left from an earlier match before the gem moves away.
            _explosion.SetActive(false);
            TweenGroup group = null;
            switch (type)
            {
                case GemTweenType.Refill:
                    group = _tweenRefill;
                    break;
                case GemTweenType.Swap:
                    group = _tweenSwap;
                    break;
                case GemTweenType.Collapse:
                    group = _tweenCollapse;
                    break;
            }

            // Writes the same destination into every tween in the group so they all end at the new
            // cell; the coroutine completes when PlayAndWait does.
            for (int i = 0, len = group.tweenParameter.Count; i < len; ++i)
            {
                group.tweenParameter[i].data.ToVector3 = destination;
            }

            yield return StartCoroutine(group.PlayAndWait());
        }

        /// <summary>
        /// ResetGemAbilities
        /// </summary>
        public void ResetGemAbilities(ActivatedAbility activatedAbility, Support supportAbility, bool energized, UGUICardView cardView)
        {
            // Tears down the activated-ability overlay when the new ability differs from the
            // current one, or when none is wanted but a graphic remains. The base gem is shown
            // again unless it is hidden.
            if ((activatedAbility == null && _abilityGraphic != null) || activatedAbility != _currentActivatedAbility)
            {
                if (!_hidden && _gemGraphic != null)
                {
                    _gemGraphic.SetActive(true);
                }

                if (_shieldGraphic != null)
                {
                    Destroy(_shieldGraphic);
                    _shieldGraphic = null;
                }

                _supportCardView = null;

                if (_abilityGraphic != null)
                {
                    PathologicalGames.PoolManager.Pools[Constants.kVFXPoolName].Despawn(_abilityGraphic.transform);
                    _abilityGraphic = null;
                }
            }

            // A spawn coroutine started this way runs synchronously up to its first yield, so
            // _abilityGraphic and _currentActivatedAbility are already set when this call returns.
            // It is started unanimated, and the card view is attached afterwards instead of being
            // passed in.
            if (activatedAbility != null && _abilityGraphic == null)
            {
                StartCoroutine(DoAnimateSpawnActivatedAbility(activatedAbility, null, false));
                _supportCardView = cardView;
            }

            // Same comparison for the support overlay. Clearing it also lifts the animation hiding
            // that the support spawn applied.
            if ((supportAbility == null && _supportGraphic != null) || _currentSupportAbility != supportAbility)
            {
                Destroy(_supportGraphic);
                _supportGraphic = null;
                _supportCardView = null;
                _currentSupportAbility = null;
                SetHiddenByAnimation(false);
            }

            // A support graphic replaces the gem visually, so the base gem is hidden by animation
            // while the support is present.
            if (supportAbility != null && _supportGraphic == null)
            {
                SetHiddenByAnimation(true);
                StartCoroutine(DoAnimateSpawnSupport(supportAbility, false));
                _supportCardView = cardView;
            }

            // Energized is a plain on/off overlay: it is despawned back to the pool when no longer
            // wanted and spawned animated when newly needed.
            if (!energized && _energizedGraphic != null)
            {
                PathologicalGames.PoolManager.Pools[Constants.kVFXPoolName].Despawn(_energizedGraphic.transform);
                _energizedGraphic = null;
            }

            if (energized && _energizedGraphic == null)
            {
                StartCoroutine(DoAnimateSpawnEnergized());
            }
        }

        /// <summary>
        /// Picks the graphic by precedence: the trapped effect first, then the adapted effect,
        /// otherwise the activated-ability effect colored by the current _type.
        /// </summary>
        public IEnumerator DoAnimateSpawnActivatedAbility(ActivatedAbility activatedAbility, UGUICardView cardView = null, bool animated = true)
        {
            if(activatedAbility.IsTrapped)
            {
                _abilityGraphic = SingletonBehaviour<BoardViewFactory>.Instance.CreateTrappedAbilityEffect();
            }
            else if (activatedAbility.IsAdapted)
            {
                _abilityGraphic = SingletonBehaviour<BoardViewFactory>.Instance.CreateActivatedAdaptAbilityEffect();
            }
            else
            {
                _abilityGraphic = SingletonBehaviour<BoardViewFactory>.Instance.CreateActivatedAbilityEffect(_type);
            }

            if (_abilityGraphic != null)
            {
                _abilityGraphic.transform.localScale = Vector3.one;
                _abilityGraphic.transform.SetParent(transform, false);
                _abilityGemView = _abilityGraphic.GetComponent<ActivatedAbilityView>();

                if (_abilityGemView != null)
                {
                    // Countdown takes precedence over shield. A shielded ability also gets a
                    // separate support-effect graphic, which ResetGemAbilities and the despawn
                    // destroy.
                    _abilityGemView.SetSide(activatedAbility.Ability.Controller.BattlefieldController.BattlefieldView.LeftSide);
                    if (activatedAbility.HasCountdown)
                    {
                        _abilityGemView.ShowCountdown();
                        _abilityGemView.SetCountdown(activatedAbility.Countdown.ToString());
                    }
                    else if (activatedAbility.HasShield)
                    {
                        _abilityGemView.ShowCountdown();
                        _abilityGemView.SetShield(activatedAbility.Shield, null);
                        _shieldGraphic = SingletonBehaviour<BoardViewFactory>.Instance.CreateSupportEffect(_type);
                        _shieldGraphic.transform.localScale = Vector3.one;
                        _shieldGraphic.transform.SetParent(transform, false);
                    }
                    else
                    {
                        _abilityGemView.HideCountdown();
                    }
                }

                Animator anim = _abilityGraphic.GetComponent<Animator>();
                if (null != anim)
                {
                    // Trapped abilities always play Intro, even when animated is false. The
                    // isHidden parameter is false only when the ability's controller is the human
                    // player, so an opponent's trap is shown hidden.
                    if(activatedAbility.IsTrapped)
                    {
                        if(activatedAbility.Ability.Controller == activatedAbility.Ability.Controller.GameController.GetHumanPlayer())
                        {
                            anim.SetBool("isHidden", false);
                        }
                        else
                        {
                            anim.SetBool("isHidden", true);
                        }

                        // All triggers are reset before one is set so a trigger left pending from
                        // an earlier state cannot fire on top of the new one.
                        anim.ResetTrigger("Shake");
                        anim.ResetTrigger("NoIntro");
                        anim.ResetTrigger("Intro");
                        anim.ResetTrigger("OutroPositive");
                        anim.SetTrigger("Intro");
                    }
                    else if (animated)
                    {
                        anim.ResetTrigger("Shake");
                        anim.ResetTrigger("NoIntro");
                        anim.ResetTrigger("Intro");
                        anim.ResetTrigger("OutroPositive");
                        anim.SetTrigger("Intro");
                    }
                    else
                    {
                        anim.ResetTrigger("Shake");
                        anim.ResetTrigger("NoIntro");
                        anim.ResetTrigger("Intro");
                        anim.ResetTrigger("OutroPositive");
                        anim.SetTrigger("NoIntro");
                    }
                }
            }

            if (cardView != null)
            {
                _supportCardView = cardView;
                // A trapped ability's card view uses SetToZeroSize; other abilities use
                // GoToZeroSize. Both are anchored at this gem.
                if(activatedAbility.IsTrapped)
                {
                    _supportCardView.SetToZeroSize(transform);
                }
                else
                {
                    _supportCardView.GoToZeroSize(transform);
                }

            }

            // Recorded before the wait, so ResetGemAbilities sees the new ability as current while
            // the 0.5 second delay runs.
            _currentActivatedAbility = activatedAbility;

            yield return new WaitForSeconds(0.5f);
        }

        /// <summary>
        /// Clears the current ability immediately, even when there is no graphic, so a later reset
        /// does not treat it as still present.
        /// </summary>
        public IEnumerator DoAnimateDespawnActivatedAbility(ActivatedAbility activatedAbility)
        {
            _currentActivatedAbility = null;

            if (null == _abilityGraphic)
            {
                yield break;
            }

            _abilityGraphic.transform.localScale = Vector3.one;

            Animator anim = _abilityGraphic.GetComponent<Animator>();

            SingletonBehaviour<GameSFXFactory>.Instance.PlayActivatedAbilityGem();

            if (anim != null)
            {
                anim.ResetTrigger("Shake");
                anim.ResetTrigger("Intro");
                anim.ResetTrigger("OutroPositive");
                anim.SetTrigger("OutroPositive");
            }

            // Waits 1.5 seconds for a trap and 1.2 seconds otherwise so the outro animation can
            // play before the graphic goes back to the pool.
            if(activatedAbility.IsTrapped)
            {
                yield return new WaitForSeconds(1.5f);
            }
            else
            {
                yield return new WaitForSeconds(1.2f);
            }

            // Restores the base gem based on _hidden alone; the animation-hiding flag is not
            // consulted here.
            if (!_hidden)
            {
                _gemGraphic.SetActive(true);
            }

            if (_shieldGraphic != null)
            {
                Destroy(_shieldGraphic);
                _shieldGraphic = null;
            }

            // Rechecked after the wait because ResetGemAbilities may already have despawned the
            // graphic in the meantime.
            if (_abilityGraphic != null)
            {
                PathologicalGames.PoolManager.Pools[Constants.kVFXPoolName].Despawn(_abilityGraphic.transform);
                _abilityGraphic = null;
            }

            // The card view object is destroyed here, not just hidden, so a later spawn must be
            // given a new one.
            if (SupportCardView != null)
            {
                SupportCardView.gameObject.SetActive(false);
                Destroy(SupportCardView.gameObject);
                SupportCardView = null;
            }
        }

        /// <summary>
        /// A vanguard card gets its own support effect; other supports use the regular one colored
        /// by _type.
        /// </summary>
        public IEnumerator DoAnimateSpawnSupport(Support support, bool animated = true)
        {
            if (support.Card.IsVanguard())
            {
                _supportGraphic = SingletonBehaviour<BoardViewFactory>.Instance.CreateVanguardSupportEffect(_type);
            }
            else
            {
                _supportGraphic = SingletonBehaviour<BoardViewFactory>.Instance.CreateSupportEffect(_type);
            }

            // When the factory returns nothing, the error is logged and _currentSupportAbility is
            // left unchanged.
            if (_supportGraphic == null)
            {
                Debug.LogError("Can't animate spawn support for type: " + _type);
                yield break;
            }

            _supportGraphic.transform.localScale = Vector3.one;
            _supportGraphic.transform.SetParent(transform, false);
            _abilityGemView = _supportGraphic.GetComponent<ActivatedAbilityView>();
            _abilityGemView.SetSide(support.Card.Controller.BattlefieldController.BattlefieldView.LeftSide);

            if (support.Card.Data.TransformType == CardTransformType.DoubleSidedBack)
            {
                _abilityGemView.SetCardBackSide(true);
            }
            else
            {
                _abilityGemView.SetCardBackSide(false);
            }

            // Shows one value: the countdown when there is one, otherwise the support shield with
            // its card, otherwise a shield of 1 with no card.
            if (support.HasCountdown)
            {
                _abilityGemView.SetCountdown(support.Countdown.ToString());
            }
            else if (support.Stats.HasSupportShield)
            {
                _abilityGemView.SetShield(support.Stats.SupportShield, support.Card);
            }
            else
            {
                _abilityGemView.SetShield(1, null);
            }

            int iReinforceCount = GameUtility.GetNumberOfReinforcements(support.Card);
            if(iReinforceCount > 0)
            {
                _abilityGemView.SetReinforced(true);
            }
            else
            {
                _abilityGemView.SetReinforced(false);
            }

            UpdateVanguard(support);

            Animator anim = _supportGraphic.GetComponent<Animator>();
            if (null != anim)
            {
                if (animated)
                {
                    anim.ResetTrigger("Shake");
                    anim.ResetTrigger("NoIntro");
                    anim.ResetTrigger("Intro");
                    anim.ResetTrigger("OutroPositive");
                    anim.SetTrigger("Intro");
                }
                else
                {
                    anim.ResetTrigger("Shake");
                    anim.ResetTrigger("NoIntro");
                    anim.ResetTrigger("Intro");
                    anim.ResetTrigger("OutroPositive");
                    anim.SetTrigger("NoIntro");
                }
            }

            // Recorded last, after the graphic and badges are set up. There is no yield before
            // this point, so when the coroutine is started with StartCoroutine it finishes within
            // that call.
            _currentSupportAbility = support;
        }

        /// <summary>
        /// Clears the current support first, then plays the outro, waits 0.7 seconds, and destroys
        /// both the graphic and its card view.
        /// </summary>
        public IEnumerator DoAnimateDespawnSupport(Support support)
        {
            _currentSupportAbility = null;

            if (null == _supportGraphic)
            {
                yield break;
            }

            Animator anim = _supportGraphic.GetComponent<Animator>();
            anim.ResetTrigger("Shake");
            anim.ResetTrigger("Intro");
            anim.ResetTrigger("OutroPositive");
            anim.SetTrigger("OutroPositive");

            yield return new WaitForSeconds(0.7f);

            Destroy(_supportGraphic);
            _supportGraphic = null;

            if (SupportCardView != null)
            {
                SupportCardView.gameObject.SetActive(false);
                Destroy(SupportCardView.gameObject);
                SupportCardView = null;
            }
        }

        /// <summary>
        /// Creates the energized overlay. The coroutine waits 0.5 seconds whether or not the
        /// factory returned a graphic.
        /// </summary>
        public IEnumerator DoAnimateSpawnEnergized(bool animated = true)
        {
            _energizedGraphic = SingletonBehaviour<BoardViewFactory>.Instance.CreateEnergizedEffect();
            if (_energizedGraphic != null)
            {
                _energizedGraphic.transform.localScale = Vector3.one;
                _energizedGraphic.transform.SetParent(transform, false);

                Animator anim = _energizedGraphic.GetComponent<Animator>();
                if (null != anim)
                {
                    if (animated)
                    {
                        anim.ResetTrigger("Shake");
                        anim.ResetTrigger("NoIntro");
                        anim.ResetTrigger("Intro");
                        anim.ResetTrigger("OutroPositive");
                        anim.SetTrigger("Intro");
                    }
                    else
                    {
                        anim.ResetTrigger("Shake");
                        anim.ResetTrigger("NoIntro");
                        anim.ResetTrigger("Intro");
                        anim.ResetTrigger("OutroPositive");
                        anim.SetTrigger("NoIntro");
                    }
                }
            }
            yield return new WaitForSeconds(0.5f);
        }

        /// <summary>
        /// Plays the outro and waits 1.2 seconds, then returns the graphic to the pool if nothing
        /// else has removed it during the wait.
        /// </summary>
        public IEnumerator DoAnimateDespawnEnergized()
        {
            if (null == _energizedGraphic)
            {
                yield break;
            }

            _energizedGraphic.transform.localScale = Vector3.one;

            Animator anim = _energizedGraphic.GetComponent<Animator>();

            SingletonBehaviour<GameSFXFactory>.Instance.PlayActivatedAbilityGem();

            anim.ResetTrigger("Shake");
            anim.ResetTrigger("Intro");
            anim.ResetTrigger("OutroPositive");
            anim.SetTrigger("OutroPositive");

            yield return new WaitForSeconds(1.2f);

            if (_energizedGraphic != null)
            {
                PathologicalGames.PoolManager.Pools[Constants.kVFXPoolName].Despawn(_energizedGraphic.transform);
                _energizedGraphic = null;
            }
        }

        /// <summary>
        /// Entry point for the tap-driven help; the coroutine does nothing when no card view is
        /// attached or an opening is already in progress.
        /// </summary>
        public void ShowSupportHelp()
        {
            StartCoroutine(DoShowSupportHelp());
        }
		
		/// <summary>
		/// Switches the preview to the other face, taken from the card's
		/// DoubleSidedBase.SourceCard, and toggles m_bIsFlipped. When there is no other face it
		/// returns with the flag unchanged.
		/// </summary>
		public void TransformCardPreview(UGUICardView cardView)
		{
			Card transformCard = null;
			DoubleSidedBase tFindTransformScript = cardView.Card.GetComponent<DoubleSidedBase>();
			if(tFindTransformScript != null)
			{
				transformCard = tFindTransformScript.SourceCard;
			}
			
			if(transformCard == null)
			{
				return;
			}
			
			// Refreshes every visible part of the card view from the other face, which SetCard
			// alone does not do.
			cardView.SetCard(transformCard);
			
			CardArt tCardArt = transformCard.GetComponent<CardArt>();
			cardView.SetCardArt(tCardArt);
            cardView.SetBackground(tCardArt.Data, transformCard.Data.Series);
            cardView.SetVisible(true);
            cardView.SetTitle(DescriptionGenerator.GetTitleLocalized(transformCard));
            cardView.SetTypes(transformCard.Data.Types);
            cardView.SetFullscreenTitle(DescriptionGenerator.GetFullscreenTitleLocalized(transformCard));

            var tDescription = DescriptionGenerator.GetDescriptionLocalized(transformCard);
            cardView.SetDescription(tDescription, false);
            cardView.SetRarity(transformCard.Data.Series, transformCard.Data.Rarity);
			Mana tMana = transformCard.GetComponent<Mana>();
			if(null != tMana)
			{
                cardView.SetColor(tMana.Cost);
			}
			
            cardView.SetToPreviewSize();
			
			if(null != tMana)
			{
                cardView.SetMana(tMana.Accumulated, tMana.Cost);
			}
			
			//Creature/Planeswalker Specific (STATS)
			Stats tCardStats = transformCard.GetComponent<Stats>();
			
			if(null != tCardStats)
			{
                cardView.SetPowerToughness(tCardStats);
                cardView.SetShieldCount(tCardStats.SupportShield, transformCard.HasCantBeDestroyed);
			}

            // Shows the transform button only when the other face is not single-sided, and only
            // when the view has such a button.
            if(cardView.TransformButton != null)
            {
                cardView.SetTransformButtonVisibility(transformCard.Data.TransformType != CardTransformType.SingleSided);
            }

            // A preview face is never castable from this view.
            cardView.SetReadyToCast(false);
            cardView.SetCastable(false);

            var effects = new List<IEvergreenBase>(transformCard.GetComponents<IEvergreenBase>());
            cardView.SetEffectIcons(effects);

            m_bIsFlipped = !m_bIsFlipped;
        }

        private IEnumerator DoShowSupportHelp()
        {
            // _animating blocks re-entry and closing until the card has finished growing to
            // preview size.
            if (_supportCardView != null && !_animating)
            {
                _animating = true;
                // The backdrop sits first under the animation parent, behind the card view, and
                // closes the preview when tapped.
                _backdropInstance = Instantiate(GameContext.Instance.BackdropPrefab);
                _backdropInstance.transform.SetParent(GameContext.Instance.AnimationParent, false);
                _backdropInstance.transform.SetAsFirstSibling();
                _supportCardView.SetVisible(true);

                // Support is filled first and the activated ability's card second, so when both
                // exist the ability's card is the one shown.
                if (_currentSupportAbility != null)
                    PopulateCardViewFromCard(_supportCardView, _currentSupportAbility.Card);
                
                if(_currentActivatedAbility != null && _currentActivatedAbility.Ability != null && _currentActivatedAbility.Ability.Card != null)
                    PopulateCardViewFromCard(_supportCardView, _currentActivatedAbility.Ability.Card);

                // Starts from zero size at screen center so the preview grows from that point.
                _supportCardView.SetToZeroSize(GameContext.Instance.ScreenCenterNode);


                yield return StartCoroutine(_supportCardView.GoToPreviewSizeAndWait(GameContext.Instance.ScreenCenterNode));

                // The button listener is replaced, not added, so repeated opens do not stack
                // handlers that would flip the card several times per click.
                var card = _supportCardView.Card;
				_supportCardView.SetTransformButtonVisibility(card.Data.TransformType != CardTransformType.SingleSided);
				_supportCardView.TransformButton.onClick.RemoveAllListeners();
				_supportCardView.TransformButton.onClick.AddListener(() => 
				{ 
					TransformCardPreview(_supportCardView);
				});

                // Closing is wired three ways, through the view's close action, a tap on the card
                // and a tap on the backdrop, and all three go to CloseFullscreen.
                _supportCardView.SetCloseAction(CloseFullscreen);
                var tapRecognizer = _supportCardView.GetComponent<UITapRecognizer>();
                tapRecognizer.OnGestureValid.RemoveAllListeners();
                tapRecognizer.OnGestureValid.AddListener(CloseFullscreen);


                var backdropTap = _backdropInstance.GetComponent<UITapRecognizer>();
                backdropTap.OnGestureValid.RemoveAllListeners();
                backdropTap.OnGestureValid.AddListener(CloseFullscreen);

                _animating = false;
                // A freshly populated preview always shows the front face.
                m_bIsFlipped = false;

                // The tutorial step is awaited only when Prime returns true.
                CoreTask task = CoreTask.Wrap(TutorialController.Instance.OnShowCardDetail(card));
                if (task.Prime()) yield return StartCoroutine(task);
            }
        }

        /// <summary>
        /// When the preview shows the back face, it is flipped back first so the next open starts
        /// from the front. Only the card's tap listener is removed here; the backdrop and its
        /// listener are destroyed.
        /// </summary>
        public void CloseFullscreen()
        {
            if (_supportCardView != null && !_animating)
            {
                if (m_bIsFlipped)
                {
                    TransformCardPreview(_supportCardView);
                }
                var tapRecognizer = _supportCardView.GetComponent<UITapRecognizer>();
                tapRecognizer.OnGestureValid.RemoveListener(CloseFullscreen);

                _supportCardView.SetToZeroSize(GameContext.Instance.ScreenCenterNode);
                _supportCardView.SetVisible(false);
                Destroy(_backdropInstance);
                _backdropInstance = null;
            }
        }

        /// <summary>
        /// Fills the view for display only: the exile, transform and mana banner controls are
        /// hidden. Mana, stats and art are set only for the components the card actually has.
        /// </summary>
        private void PopulateCardViewFromCard(UGUICardView pCardView, Card pCard)
        {
            if (pCardView != null && pCard != null)
            {
                pCardView.SetExileButtonVisibility(false);
                pCardView.SetTransformButtonVisibility(false);
                pCardView.SetManaBannerVisibility(false);
                pCardView.SetCard(pCard);
                pCardView.SetTitle(DescriptionGenerator.GetTitleLocalized(pCard));
                pCardView.SetRarity(pCard.Data.Series, pCard.Data.Rarity);

                var description = DescriptionGenerator.GetDescriptionLocalized(pCard);
                pCardView.SetDescription(description, false);
                pCardView.SetTypes(pCard.Data.Types);

                int iReinforcementCount = GameUtility.GetNumberOfReinforcements(pCard);
                pCardView.SetNumberOfReinforcements(iReinforcementCount);

                Mana mana = null;
                if (pCard.TryGetComponent(out mana))
                {
                    pCardView.SetColor(mana.Cost);
                    pCardView.SetMana(mana.Accumulated, mana.Cost);
                }

                pCardView.SetFullscreenTitle(DescriptionGenerator.GetFullscreenTitleLocalized(pCard));

                Stats stats = null;
                if (pCard.TryGetComponent(out stats))
                {
                    pCardView.SetPowerToughness(stats);
                    pCardView.SetShieldCount(stats.SupportShield, pCard.HasCantBeDestroyed);
                }

                CardArt cardArt = null;
                if (pCard.TryGetComponent(out cardArt))
                {
                    pCardView.SetCardArt(cardArt);
                    pCardView.SetBackground(cardArt.Data, pCard.Data.Series);
                }

                // A Creature's chapter overrides a Support's, and the saga index is applied only
                // when it is above zero.
                int iSagaIndex = 0;
                Support support = pCard.GetComponent<Support>();
                if (support != null)
                {
                    iSagaIndex = support.Stats.GetCurrentChapter();
                }

                Creature creature = pCard.GetComponent<Creature>();
                if (creature != null)
                {
                    iSagaIndex = creature.Stats.GetCurrentChapter();
                }

                if (iSagaIndex > 0)
                {
                    pCardView.SetSagaIndex(iSagaIndex);
                }
            }
        }

        /// <summary>
        /// Turns on all eight neighbor markers, then turns off those past a grid edge. For X=0 and
        /// Y=0 only MiddleRight, BottomMiddle and BottomRight stay on. Y=0 removes the Top row, so
        /// Y grows toward the Bottom markers. When visible is false, the markers keep their last
        /// state and only the root is hidden.
        /// </summary>
        public void ShowExplosion(int X, int Y, List<Point> points, bool visible = true)
        {
            if (visible)
            {
                TopLeft.SetActive(true);
                MiddleLeft.SetActive(true);
                BottomLeft.SetActive(true);

                TopRight.SetActive(true);
                MiddleRight.SetActive(true);
                BottomRight.SetActive(true);

                TopMiddle.SetActive(true);
                BottomMiddle.SetActive(true);

                if (X == 0)
                {
                    TopLeft.SetActive(false);
                    MiddleLeft.SetActive(false);
                    BottomLeft.SetActive(false);
                }

                if (Y == 0)
                {
                    TopLeft.SetActive(false);
                    TopMiddle.SetActive(false);
                    TopRight.SetActive(false);
                }

                if (X == Constants.kGridWidth - 1)
                {
                    TopRight.SetActive(false);
                    MiddleRight.SetActive(false);
                    BottomRight.SetActive(false);
                }

                if (Y == Constants.kGridHeight - 1)
                {
                    BottomLeft.SetActive(false);
                    BottomMiddle.SetActive(false);
                    BottomRight.SetActive(false);
                }
            }

            _explosion.SetActive(visible);
        }

        /// <summary>
        /// Rebuilds the support graphic to match the current _type. The spawn runs synchronously
        /// and overwrites _supportGraphic, which is why the old object is kept in a local and
        /// destroyed afterwards.
        /// </summary>
        public IEnumerator DoAnimateConvertGem()
        {
            VFXFactory vfxFactory = VFXFactory.Instance;

            if(_supportGraphic != null)
            {
                GameObject supportGO = _supportGraphic;
                StartCoroutine(DoAnimateSpawnSupport(_currentSupportAbility, false));
                _explosion.SetActive(false);
                Destroy(supportGO);
            }

            // The 0.8 second wait happens only when a VFXFactory exists; otherwise the coroutine
            // ends at once.
            if (vfxFactory != null)
            {
                vfxFactory.CreateGemConvertAction(transform);
                yield return new WaitForSeconds(0.8f);
            }

            yield break;
        }

        #region [DELEGATES REACTIONS]
        /// <summary>
        /// OnPointerClick
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            // Hands help requests to the board instead of opening the preview directly, then marks
            // the event used.
            if (null != _boardView)
            {
                _boardView.DispatchShowHelpEvent(this);
            }

            eventData.Use();
        }

        /// <summary>
        /// OnPointerExit
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            // A swap fires only while the left button is held and the press began on this gem, so
            // moving the pointer out without dragging does nothing.
            if (!Input.GetMouseButton(0))
            {
                return;
            }

            if (eventData.pointerPress != gameObject)
            {
                return;
            }

            Vector2 direction = Vector2.zero;
            // offset is press minus current position, so its sign is the opposite of the drag.
            // Example: press at (100,100) and exit at (160,120) gives offset (-60,-20). That is
            // horizontal, since 60 >= 20, so direction is (1,0).
            Vector2 offset = eventData.pressPosition - eventData.position;

            // Ties go to horizontal. Dragging up on screen gives direction.y = -1, which matches
            // grid Y growing downward as used in ShowExplosion.
            if ((Mathf.Abs(offset.x) >= Mathf.Abs(offset.y)))
            {
                if (offset.x > 0)
                {
                    direction.x = -1;
                }
                else if (offset.x < 0)
                {
                    direction.x = 1;
                }
            }
            else
            {
                if (offset.y > 0)
                {
                    direction.y = 1;
                }
                else if (offset.y < 0)
                {
                    direction.y = -1;
                }
            }

            // The board receives the direction even when it is zero, which happens when the exit
            // position equals the press position.
            if (null != _boardView)
            {
                _boardView.DispatchSwapGemsEvent(this, direction);
            }

            eventData.Use();
        }
        #endregion
    }
}
