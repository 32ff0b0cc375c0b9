/*
 * Drives the on-board view of a creature card in a uGUI layout. It holds a Creature model and
 * mirrors its stats, cost, reinforcement count and keyword icons onto text and icon objects. It
 * also layers pooled status VFX (disabled, can't attack, summoning sickness, raid ready) over the
 * art. The full-screen help view works by cloning this view onto a backdrop under the game's
 * animation parent and growing the clone to preview size; closing shrinks the clone back onto this
 * view's transform, then destroys clone and backdrop. SetArt must come before SetBackground,
 * SetToCreatureSize or CloneView, and SetCreature before most other setters, because they read
 * _cardArt and _creature.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Core;
using Lorrorio.Core.Extensions;
using Lorrorio.Tween;
using Lorrorio.UI;
using PRIDEREN.Context;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    /// <summary>
    /// Card view specialised for creatures; the attack, defend and transform tween groups it plays
    /// are resolved by name from components on the same GameObject.
    /// </summary>
    public class UGUICreatureView : BaseCardView
    {
        /// <summary>
        /// Model rendered by this view; assigned only through SetCreature and dereferenced by most
        /// other methods, so it has to be set first.
        /// </summary>
        private Creature _creature;

        [Header("Creature View")]
        [SerializeField] private Text textName;
        [SerializeField] private TMPro.TextMeshProUGUI textPower;
        [SerializeField] private TMPro.TextMeshProUGUI textToughness;
        [SerializeField] private Text textCost;
        /// <summary>
        /// Objects that are visible only at full-screen preview size: switched on before the grow
        /// animation and off after the shrink animation.
        /// </summary>
        [SerializeField] private List<GameObject> _activateOnPreview;
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private Transform effectIconsRoot;
        /// <summary>
        /// Parent for the status VFX and the hexproof effect; it is hidden while the full-screen
        /// clone is shown, and also while the canvas alpha is below 1 and any status VFX exists.
        /// </summary>
        [SerializeField] private Transform _overlayVFXRoot;
        /// <summary>
        /// Icon shown together with the can't-attack VFX and hidden whenever that VFX is removed or
        /// the full-screen view opens.
        /// </summary>
        [SerializeField] private GameObject _cantAttackIcon;

        /// <summary>
        /// Each name is compared with TweenGroup.Name of every TweenGroup on this GameObject in
        /// Start to fill the matching private tween field below.
        /// </summary>
        [SerializeField] private string _tweenAttackLeftName;
        [SerializeField] private string _tweenAttackRightName;
        [SerializeField] private string _tweenDefendName;
        [SerializeField] private string _tweenTransformFrontName;
        [SerializeField] private string _tweenTransformBackName;

        [SerializeField] private Button _transformButton;

        /// <summary>
        /// Played by AnimateSizeChange when growing to preview size and when shrinking back;
        /// SetHexproof adds and removes parameters for the hexproof image in both lists.
        /// </summary>
        [SerializeField, ShowName] private TweenGroup _goToPreviewTween;
        [SerializeField, ShowName] private TweenGroup _goToCreatureSizeTween;

        /// <summary>
        /// Delay and duration handed to AnimateSizeChange for the shrink to creature size; the next
        /// two are the same values for the grow to preview size.
        /// </summary>
        [SerializeField] private float delayBeforeAnimCreatureSize = 1.0f;
        [SerializeField] private float durationAnimCreatureSize = 0.5f;
        [SerializeField] private float delayBeforeAnimPreviewSize = 1.0f;
        [SerializeField] private float durationAnimPreviewSize = 0.5f;

        /// <summary>
        /// Resolved in Start; each stays null when no TweenGroup on this object carries the
        /// configured name.
        /// </summary>
        private Lorrorio.Tween.TweenGroup _tweenAttackLeft;
        private Lorrorio.Tween.TweenGroup _tweenAttackRight;
        private Lorrorio.Tween.TweenGroup _tweenDefend;
        private Lorrorio.Tween.TweenGroup _tweenTransformFront;
        private Lorrorio.Tween.TweenGroup _tweenTransformBack;

        /// <summary>
        /// One icon GameObject per keyword type currently displayed; SetEffectIcons keeps the keys
        /// in step with the effect list it is given, and SetEffectIconsColors recolours the values.
        /// </summary>
        private readonly Dictionary<EvergreenType, GameObject> _effectIcons = new Dictionary<EvergreenType, GameObject>();
        
        public UnityEngine.UI.RawImage ImageBackground
        {
            get { return imageBackground; }
        }
        public Creature Creature
        {
            get { return _creature; }
        }
        
        public IFullscreenEventDispatcher fullscreenDispatcher { get; set; }

        /// <summary>
        /// Walks Creature.Card.Controller.Player, so it needs a creature whose card has a
        /// controller.
        /// </summary>
        public string PlayerId
        {
            get { return Creature.Card.Controller.Player.Id; }
        }

        public string CreatureId
        {
            get { return Creature.Id; }
        }

        [Header("Reinforcements")]
            [SerializeField] private TMPro.TextMeshProUGUI m_pNumberReinforcementsText = null;
            [SerializeField] private GameObject m_pNumberReinforcementsIcon = null;
            [SerializeField] private GameObject m_pNumberReinforcementsRoot = null;
            [SerializeField] private bool m_bOnLeft = false;
            /// <summary>
            /// Mana cost display, switched in SetCreature by whether the card's mana cost is
            /// displayed.
            /// </summary>
            [SerializeField] private GameObject m_pManaContent;

        /// <summary>
        /// Set by SetToCreatureSize; together with _artIdCache it skips re-applying the layout when
        /// the same art is already at creature size.
        /// </summary>
        private bool _isAtCreatureSize;

        /// <summary>
        /// Full-screen copy of this view; non-null while the help view is open, which makes
        /// DoShowCardHelp do nothing and lets CloseFullscreen act.
        /// </summary>
        private UGUICreatureView _clone;
        private Transform _animationParent;
        /// <summary>
        /// Records whether a selector existed when going full screen, so DoCloseFullscreen can
        /// reselect the card afterwards.
        /// </summary>
        private bool _wasSelectedBeforeFullscreen;
        private CardArt _cardArt;
        /// <summary>
        /// Parent stored by TemporaryChangeParent and restored by RestoreParent.
        /// </summary>
        private Transform _normalParent;
        /// <summary>
        /// Null means the effect is not shown; each status VFX below is taken from and returned to
        /// the "VFX" pool.
        /// </summary>
        private Transform _hexproofEffect;
        private Transform _summoningSicknessVFX;
        private Transform _disabledVFX;
        private Transform _cantAttackVFX;
        private Transform m_tRaidReadyVFX = null;
        /// <summary>
        /// Backdrop instance that holds the clone under the animation parent; tapping it dismisses
        /// the full-screen view, and it is destroyed on close.
        /// </summary>
        private GameObject _backdrop;

        public override CardArt CardArt
        {
            get { return _cardArt; }
        }

        public override bool IsVanguard()
        {
            return _creature.Card.IsVanguard();
        }

        public override CardData GetCardData()
        {
            return _creature.Card.Data;
        }

        public override Card GetCard()
        {
            return _creature.Card;
        }

        public override CardArtData GetCardArtData()
        {
            return CardArt.Data;
        }

        /// <summary>
        /// Each TweenGroup fills at most one field, through the first branch whose configured name
        /// matches; later groups with the same name overwrite earlier ones. The full-screen art
        /// view starts disabled because the view starts at creature size.
        /// </summary>
        private void Start()
        {
            var groups = GetComponents<TweenGroup>();
            foreach (var group in groups)
            {
                if (group.Name == _tweenAttackLeftName)
                {
                    _tweenAttackLeft = group;
                }
                else if (group.Name == _tweenAttackRightName)
                {
                    _tweenAttackRight = group;
                }
                else if (group.Name == _tweenDefendName)
                {
                    _tweenDefend = group;
                }
                else if (group.Name == _tweenTransformFrontName)
                {
                    _tweenTransformFront = group;
                }
                else if (group.Name == _tweenTransformBackName)
                {
                    _tweenTransformBack = group;
                }
            }
            SetFullscreenArtViewDisabled(true);
        }

        /// <summary>
        /// ArtId last laid out by SetToCreatureSize, so a changed art forces a new layout.
        /// </summary>
        private string _artIdCache;
        /// <summary>
        /// Pending background texture request; SetBackground cancels the previous one before
        /// starting a new one.
        /// </summary>
        private ArtManager.Texture2DRequest _artRequest;
        /// <summary>
        /// Cancels an in-flight art request when the object is disabled and drops the reference, so
        /// a later SetBackground does not cancel it again.
        /// </summary>
        private void OnDisable()
        {
            if (_artRequest != null)
            {
                _artRequest.Cancel();
                _artRequest = null;
            }
        }

        /// <summary>
        /// Calling this twice before RestoreParent stores the temporary parent, so RestoreParent
        /// would keep the view under the temporary parent.
        /// </summary>
        public void TemporaryChangeParent(Transform newParent)
        {
            _normalParent = transform.parent;
            transform.SetParent(newParent);
        }

        /// <summary>
        /// No-op when TemporaryChangeParent has never been called.
        /// </summary>
        public void RestoreParent()
        {
            if (_normalParent != null)
            {
                transform.SetParent(_normalParent);
            }
        }

        /// <summary>
        /// The transform button shows only for a card whose transform type is not None and that is
        /// not currently melded; a creature with no Meld component counts as unmelded. The local
        /// bool named transform shadows the component's transform property inside this method.
        /// </summary>
        public void SetCreature(Creature creature)
        {
            _creature = creature;
            Meld meld = creature.GetComponent<Meld>();
            bool transform = creature.Card.Data.TransformType != CardTransformType.None && (meld == null || !meld.IsMelded);
            _transformButton.gameObject.SetActive(transform);
            if (m_pManaContent != null)
            {
                bool manaKnown = ManaUtilities.IsManaCostDisplayed(creature.Card.Data, false);
                m_pManaContent.SetActive(manaKnown);
            }
        }

        /// <summary>
        /// After the base handling, swaps the type icon for the creature icon of the given rarity
        /// when a type icon is assigned.
        /// </summary>
        public override void SetRarity(SeriesType serie, Rarity rarity)
        {
            base.SetRarity(serie, rarity);
            if (_typeIcon != null)
            {
                _typeIcon.sprite = IconFactory.Instance.GetCardTypeIcon(CardCategory.Creature, rarity);
            }
        }

        /// <summary>
        /// The overlay is created only once. Its image transform is registered in both size tweens,
        /// so it fades out on the way to preview size and back in at creature size. Turning
        /// hexproof off removes those parameters, matched by the same image transform, before
        /// destroying the effect.
        /// </summary>
        public void SetHexproof(bool hasHexproof)
        {
            if (hasHexproof && _hexproofEffect == null)
            {
                _hexproofEffect = VFXFactory.Instance.CreateHexproof();
                _hexproofEffect.SetParent(_overlayVFXRoot, false);

                var param = new TweenParameter();
                param.target = _hexproofEffect.GetComponentInChildren<Image>().transform;
                param.data = VFXFactory.Instance.HexproofFadeOutTween;
                _goToPreviewTween.tweenParameter.Add(param);

                param = new TweenParameter();
                param.target = _hexproofEffect.GetComponentInChildren<Image>().transform;
                param.data = VFXFactory.Instance.HexproofFadeInTween;
                _goToCreatureSizeTween.tweenParameter.Add(param);
            }
            else if (!hasHexproof && _hexproofEffect != null)
            {
                _goToPreviewTween.tweenParameter.RemoveAll(t => t.target == _hexproofEffect.GetComponentInChildren<Image>().transform);
                _goToCreatureSizeTween.tweenParameter.RemoveAll(t => t.target == _hexproofEffect.GetComponentInChildren<Image>().transform);

                Destroy(_hexproofEffect.gameObject);
            }
        }

        public void SetArt(CardArt art)
        {
            _cardArt = art;
        }

        /// <summary>
        /// Shows the number as plain text, so 3 becomes "3".
        /// </summary>
        public void SetConvertedCastingCost(int amount)
        {
            textCost.text = amount.ToString();
        }

        /// <summary>
        /// Builds the bundle path from the series name and ArtId, and takes the texture size type
        /// from the art data, before delegating.
        /// </summary>
        public void SetBackground(CardArtData pArtData, SeriesType eSerie)
        {
            SetBackground(pArtData.ArtId, ArtManager.GetCardArtPath(eSerie.ToString(), pArtData.ArtId), pArtData.TextureSizeRefType);
        }

        /// <summary>
        /// Frames the image with _cardArt.Data.HandFullRect, so SetArt must have been called; any
        /// earlier request is cancelled first.
        /// </summary>
        public void SetBackground(string assetName, string bundleName, TextureSizeType eSizeType)
        {
            if (_artRequest != null)
            {
                _artRequest.Cancel();
            }
            _artRequest = ArtManager.RequestFramedRawImage(assetName, bundleName, imageBackground, _cardArt.Data.HandFullRect, eSizeType);
        }

        public void SetMaskOpacity(float alpha)
        {
            canvasGroup.alpha = alpha;
        }

        /// <summary>
        /// Checks activeInHierarchy, which also depends on parents. Under an inactive parent,
        /// showing calls SetActive(true) even if the object is already active itself, and hiding
        /// does nothing.
        /// </summary>
        public void SetHidden(bool hidden)
        {
            if (!hidden && !gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }
            else if (hidden && gameObject.activeInHierarchy)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only forwards to the base class.
        /// </summary>
        public override void SetSelected(bool selected)
        {
            base.SetSelected(selected);
        }

        /// <summary>
        /// Also writes the name into the separate Text field when one is assigned.
        /// </summary>
        public override void SetTitle(string name)
        {
            base.SetTitle(name);
            if (null != textName)
            {
                textName.text = name;
            }
        }

        /// <summary>
        /// Power and toughness are shown only when the first listed type is Creature; an empty list
        /// hides them. Both are switched under the textPower check, so textToughness has to be
        /// assigned whenever textPower is.
        /// </summary>
        public void SetTypes(List<CardType> types)
        {
            if (null != textPower)
            {
                if (types.Count == 0 || types[0] != CardType.Creature)
                {
                    textPower.enabled = false;
                    textToughness.enabled = false;
                }
                else
                {
                    textPower.enabled = true;
                    textToughness.enabled = true;
                }
            }
        }

        /// <summary>
        /// Colours each stat by comparing the current value with the base value in Stats.Data
        /// through HealthColor. For a 2/2 shown as 4/2, power compares 4 with 2 and toughness
        /// compares 2 with 2; the colour mapping lives in GetHealthColor.
        /// </summary>
        public void SetPowerToughness(int power, int toughness)
        {
            if (null != textPower)
            {
                textPower.text = string.Format("{0}", power);
                int defaultValue = _creature.GetComponent<Stats>().Data.Power;
                textPower.color = ApplicationContextProxy.ApplicationContext.HealthColor.GetHealthColor(power, defaultValue);
            }

            if (null != textToughness)
            {
                textToughness.text = string.Format("{0}", toughness);
                int defaultValue = _creature.GetComponent<Stats>().Data.Toughness;
                textToughness.color = ApplicationContextProxy.ApplicationContext.HealthColor.GetHealthColor(toughness, defaultValue);
            }
        }

        /// <summary>
        /// With 3 reinforcements the text reads "3x" when m_bOnLeft is set and "x3" otherwise. Zero
        /// or a negative count clears the text and hides the icon. The icon is used whenever the
        /// text field is assigned.
        /// </summary>
        public void SetNumberOfReinforcements(int iNumberOfReinforcements)
        {
            if (m_pNumberReinforcementsText != null)
            {
                if (iNumberOfReinforcements > 0)
                {
                    if (m_bOnLeft)
                    {
                        m_pNumberReinforcementsText.text = iNumberOfReinforcements + "x";
                    }
                    else
                    {
                        m_pNumberReinforcementsText.text = "x" + iNumberOfReinforcements;
                    }

                    m_pNumberReinforcementsIcon.SetActive(true);
                }
                else
                {
                    m_pNumberReinforcementsText.text = string.Empty;
                    m_pNumberReinforcementsIcon.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Applies the creature reference size to the LayoutElement's minimum width and height and
        /// masks to the art's hand rect. It does nothing without art data, and it skips the work
        /// when already at creature size with the same ArtId.
        /// </summary>
        public void SetToCreatureSize()
        {
            if (_cardArt != null && _cardArt.Data != null)
            {
                if (!_isAtCreatureSize || _artIdCache != _cardArt.Data.ArtId)
                {
                    _artIdCache = _cardArt.Data.ArtId;
                    GetComponent<LayoutElement>().minWidth = Constants.kCreatureReference.x;
                    GetComponent<LayoutElement>().minHeight = Constants.kCreatureReference.y;

                    SetMaskingSize(_cardArt.Data.HandFullRect.CreateRectFromData());
                    _isAtCreatureSize = true;
                }
            }
        }

        /// <summary>
        /// Reconciles _effectIcons with the given list in three passes. The first creates or
        /// refreshes icons, the second hides or shows icons whose keyword is lost through a
        /// component on the card art, and the third destroys icons whose type has left the list.
        /// Effects of the same EvergreenType share one icon, so for counted effects the last one in
        /// the list sets the number. Nothing happens when effectIconsRoot is unassigned.
        /// </summary>
        public void SetEffectIcons(List<IEvergreenBase> effects)
        {
            if (effectIconsRoot != null)
            {
                //Create new icons
                foreach (var effect in effects)
                {
                    // Kept for the dictionary lookups further down.
                    EvergreenType effectEvergreenType = effect.EvergreenType;

                    // Awaken, Converge, HasStoredMana and Convoke never get an icon; because they
                    // never enter _effectIcons, the later passes skip them as well.
                    if (effect.EvergreenType == EvergreenType.Awaken)
                    {
                        continue;
                    }
                    if (effect.EvergreenType == EvergreenType.Converge)
                    {
                        continue;
                    } 
                    if (effect.EvergreenType == EvergreenType.HasStoredMana)
                    {
                        continue;
                    }
                    if (effect.EvergreenType == EvergreenType.Convoke)
                    {
                        continue;
                    }

                    UGUIEvergreenIconView icon = null;
                    // An unseen type gets an icon from IconFactory; when the factory returns null,
                    // no dictionary entry is made for that effect.
                    if (!_effectIcons.Keys.Any(type => type == effect.EvergreenType))
                    {
                        Transform transform = IconFactory.Instance.CreateEffectIcon(effect);
                        if (transform != null)
                        {
                            transform.SetParent(effectIconsRoot, false);
                            transform.gameObject.SetLayerRecursively(effectIconsRoot.gameObject.layer);

                            // Registered before configuration so the count, blocker and later
                            // passes can find it.
                            _effectIcons[effect.EvergreenType] = transform.gameObject;
                            icon = transform.GetComponent<UGUIEvergreenIconView>();
                            if (icon != null)
                            {
                                // The animation parent is found once through
                                // FindObjectOfType<GameContext> and cached; the icon's hints are
                                // parented there.
                                if (_animationParent == null)
                                {
                                    _animationParent = FindObjectOfType<GameContext>().AnimationParent;
                                }
                                icon.OverrideHintParent = _animationParent;

                                // The side follows the controller's battlefield view; without a
                                // controller, isLeftSide keeps its value.
                                if (_creature.Card.Controller != null)
                                {
                                    icon.isLeftSide = _creature.Card.Controller.BattlefieldController.BattlefieldView.LeftSide;
                                }

                                // A Generic keyword needs its own prefix for localisation; the
                                // cast relies on the Generic type always belonging to a
                                // GenericEvergreen.
                                if (effect.EvergreenType == EvergreenType.Generic)
                                {
                                    icon.LocalizationPrefix = ((GenericEvergreen)effect).Prefix;
                                }

                                // Flipping keywords show their variant when the card is the back
                                // face of a double-sided card.
                                if (GameUtility.IsFlippingEvergreen(effect.EvergreenType))
                                {
                                    icon.ActivateIconVariant(_creature.Card.Data.TransformType == CardTransformType.DoubleSidedBack);
                                }
                            }

                            // ShownIconAnimation marks a pending add animation. The flag is
                            // cleared after playing, so icons rebuilt later, such as in a clone,
                            // appear directly at scale one.
                            if (effect.ShownIconAnimation)
                            {
                                if (VFXFactory.Instance != null)
                                {
                                    StartCoroutine(VFXFactory.Instance.CreateAddEffectIconAction(transform));
                                }
                                if (icon != null)
                                {
                                    icon.AddEffectAction();
                                }
                                effect.ShownIconAnimation = false;
                            }
                            else
                            {
                                transform.localScale = Vector3.one;
                            }
                        }
                    }
                    else if (GameUtility.IsFlippingEvergreen(effect.EvergreenType))
                    {
                        icon = _effectIcons[effect.EvergreenType].GetComponent<UGUIEvergreenIconView>();
                        icon.ActivateIconVariant(_creature.Card.Data.TransformType == CardTransformType.DoubleSidedBack);
                    }

                    //update count of existing icons
                    ICountedEffect countedEffect = effect as ICountedEffect;
                    // Counted effects show their count on the icon, so GetCount() returning 2
                    // shows 2. The icon is looked up in the dictionary when it was not created in
                    // this iteration.
                    if (countedEffect != null)
                    {
                        if (icon == null)
                        {
                            icon = _effectIcons[effectEvergreenType].GetComponent<UGUIEvergreenIconView>();
                        }
                        if (icon != null)
                        {
                            icon.SetIconNumber(countedEffect.GetCount());
                        }
                    }
                    
                    // Blocker keywords are tinted ManaUtilities.Red while the creature can't block
                    // and white otherwise.
                    if (GameUtility.IsBlockerEvergreen(effect.EvergreenType))
                    {
                        if (icon == null)
                        {
                            icon = _effectIcons[effectEvergreenType].GetComponent<UGUIEvergreenIconView>();
                        }
                        if (_creature.HasCantBlock)
                        {
                            icon.SetMainIconColor(ManaUtilities.Red);
                        }
                        else
                        {
                            icon.SetMainIconColor(Color.white);
                        }
                    }
                }
                // Second pass, only for keywords that have a lose type. When the card art carries
                // the lose component, the icon moves to the last sibling position and its image
                // and button are disabled; otherwise both are enabled again.
                foreach (var effect in effects)
                {
                    //Hide effects that appear on card text
                    if (_effectIcons.Keys.Any(type => type == effect.EvergreenType))
                    {
                        UGUIEvergreenIconView icon = _effectIcons[effect.EvergreenType].GetComponent<UGUIEvergreenIconView>();
                        if (icon != null)
                        {
                            Image image = icon.gameObject.GetComponent<Image>();
                            Button button = icon.gameObject.GetComponent<Button>();

                            if (effect.EvergreenType.GetLoseTypeFromEvergreen() != null)
                            {
                                // GetLoseTypeFromEvergreen yields a component type; its presence
                                // on the card art object decides whether the keyword is treated as
                                // lost.
                                if (_cardArt.gameObject.GetComponent(effect.EvergreenType.GetLoseTypeFromEvergreen()) != null)
                                {
                                    // The last sibling index places the hidden icon after all
                                    // others under the same parent.
                                    var _siblingIndex = icon.transform.parent.childCount - 1;
                                    icon.transform.SetSiblingIndex(_siblingIndex);

                                    image.enabled = false;
                                    button.enabled = false;

                                }
                                else
                                {
                                    image.enabled = true;
                                    button.enabled = true;
                                }
                            }
                        }
                    }
                }
                
                //Remove extra icons
                var effectsIconToDelete = new List<EvergreenType>();
                // Third pass: any dictionary type absent from the list loses its icon, and its key
                // is removed after the loop. A key whose object was already destroyed fails
                // Unity's null check, so it is only removed.
                foreach (var effectIcon in _effectIcons)
                {
                    if (effects.Find(e => e.EvergreenType == effectIcon.Key) == null)
                    {
                        if (effectIcon.Value != null)
                        {
                            Destroy(effectIcon.Value);
                        }

                        effectsIconToDelete.Add(effectIcon.Key);
                    }
                }
                //Do this because modifying sequence of foreach key value is forbidden.
                foreach (EvergreenType type in effectsIconToDelete)
                {
                    _effectIcons.Remove(type);
                }
            }
        }

        /// <summary>
        /// Instantiates a copy of this GameObject and re-applies art, creature and background to
        /// it. The clone's _effectIcons dictionary is not serialized, so it starts empty while the
        /// icon children were copied. Those children are therefore destroyed and rebuilt from the
        /// creature's displayable keywords. Selector, select button and overlay VFX children are
        /// removed so the copy carries no selection or status visuals.
        /// </summary>
        public UGUICreatureView CloneView()
        {
            GameObject go = Instantiate(gameObject);
            UGUICreatureView clone = go.GetComponent<UGUICreatureView>();
            clone.SetArt(_cardArt);
            clone.SetCreature(_creature);
            clone.SetBackground(_cardArt.Data, Creature.Card.Data.Series);

            // FindChild is the older name of Transform.Find; the selector is looked up here and
            // destroyed after the icons are rebuilt.
            Transform transform = clone.transform.FindChild("_____Selector");
            clone.effectIconsRoot.DestroyAllChildren();

            //Effect Icons Filter
            List<IEvergreenBase> EffectList = new List<IEvergreenBase>(_creature.GetComponents<IEvergreenBase>());
            GameUtility.RemoveNonDisplayEvergreens(_creature.Card, EffectList);

            clone.SetEffectIcons(EffectList);

            if (null != transform)
            {
                Destroy(transform.gameObject);
            }

            transform = clone.transform.FindChild("__SelectButton");
            if (null != transform)
            {
                Destroy(transform.gameObject);
            }

            transform = clone.transform.FindChild("Pivot/OverlayVFX");
            if (null != transform)
            {
                Destroy(transform.gameObject);
            }

            return clone;
        }

        /// <summary>
        /// Plays the VFX's own fade-out, then returns it to the "VFX" pool. Clearing the parameter
        /// only affects this local copy, so callers clear their field themselves when starting the
        /// coroutine.
        /// </summary>
        private IEnumerator WaitForVFXAndDespawn(Transform despawnVFX)
        {
            if (despawnVFX != null)
            {
                yield return StartCoroutine(despawnVFX.GetComponent<UGUIDisableView>().DoFadeOutDisable());
                PoolManager.Pools["VFX"].Despawn(despawnVFX);
                despawnVFX = null;
            }
        }

        /// <summary>
        /// Does nothing on an inactive object. With forceRemove set or a destroyed creature, every
        /// status VFX is despawned at once without a fade. Otherwise at most one of disabled, can't
        /// attack and summoning sickness is created, in that order of priority. Any VFX that no
        /// longer applies, or that is outranked by a higher one already shown, then fades out. For
        /// example, a summoning-sick creature that becomes disabled gets the disabled VFX, and the
        /// sickness VFX fades out in the same call.
        /// </summary>
        public void SetOverlayVFX(bool forceRemove = false)
        {
            if (!gameObject.activeSelf) //force remove effect cause error when not active in hierarchy
            {
                return;
            }

            if (forceRemove || _creature.IsDestroyed)
            {
                // Icons are recoloured only if a disabled VFX was removed, since that state tints
                // every icon red.
                if (TryDespawnVFX(ref _disabledVFX)) 
                {
                    SetEffectIconsColors();
                }
                if(TryDespawnVFX(ref _cantAttackVFX))
                {
                    _cantAttackIcon.SetActive(false);
                }
                TryDespawnVFX(ref _summoningSicknessVFX);
                TryDespawnVFX(ref m_tRaidReadyVFX);
            }
            else
            {
                //React to events that havent already resolved
                if (_creature.IsDisabled)
                {
                    // Fade-ins run on CoroutineHelper.Instance rather than on this MonoBehaviour.
                    if (_disabledVFX == null)
                    {
                        _disabledVFX = VFXFactory.Instance.CreateDisabledAction(_creature.Card, _overlayVFXRoot);
                        CoroutineHelper.Instance.StartCoroutine(_disabledVFX.GetComponent<UGUIDisableView>().DoFadeInDisable());
                    }
                }
                else if (_creature.HasCantAttack)
                {
                    if (_cantAttackVFX == null)
                    {
                        _cantAttackVFX = VFXFactory.Instance.CreateCantAttackAction(_creature.Card, _overlayVFXRoot);
                        CoroutineHelper.Instance.StartCoroutine(_cantAttackVFX.GetComponent<UGUIDisableView>().DoFadeInDisable());
                        _cantAttackIcon.SetActive(true);
                    }
                }
                else if (_creature.SummoningSickness)
                {
                    if (_summoningSicknessVFX == null)
                    {
                        _summoningSicknessVFX = VFXFactory.Instance.CreateSummoningSicknessAction(_creature.Card, _overlayVFXRoot);
                        CoroutineHelper.Instance.StartCoroutine(_summoningSicknessVFX.GetComponent<UGUIDisableView>().DoFadeInDisable());
                    }
                }

                //React to events that have already resolved
                if (!_creature.IsDisabled && _disabledVFX != null)
                {
                    // The field is cleared at once so a later call can create a fresh VFX while
                    // the old one fades out.
                    StartCoroutine(WaitForVFXAndDespawn(_disabledVFX));
                    _disabledVFX = null;
                }
                // && binds tighter than ||, so this fires when can't attack no longer applies, or
                // when the creature is disabled and the disabled VFX is present.
                if (!_creature.HasCantAttack && _cantAttackVFX != null || (_disabledVFX != null && _cantAttackVFX != null &&_creature.IsDisabled))
                {
                    StartCoroutine(WaitForVFXAndDespawn(_cantAttackVFX));
                    _cantAttackVFX = null;
                    _cantAttackIcon.SetActive(false);
                }
                // Same pattern for summoning sickness: removed when sickness ends, or when a
                // disabled or can't-attack VFX is present for an active state.
                if (!_creature.SummoningSickness && _summoningSicknessVFX != null ||  (_disabledVFX != null && _summoningSicknessVFX != null && _creature.IsDisabled)
                    ||  (_cantAttackVFX != null && _summoningSicknessVFX != null && _creature.HasCantAttack))
                {
                    StartCoroutine(WaitForVFXAndDespawn(_summoningSicknessVFX));
                    _summoningSicknessVFX = null;
                }
                // Raid ready requires a raidable card that is raidable after cast, a creature
                // neither disabled nor summoning sick, and the owner's battlefield reporting raid
                // readiness this turn. Unlike the other VFX it appears without a fade and is
                // despawned immediately.
                bool raidReady = false;
                if (_creature.Card.IsRaidable() && _creature.Card.IsRaidableAfterCast())
                {
                    if (_creature.IsDisabled || _creature.SummoningSickness)
                    {
                        raidReady = false;
                    }
                    else if (_creature.Card.Owner.BattlefieldController.IsRaidReadyCurrentTurn())
                    {
                        raidReady = true;
                    }
                }
                if (raidReady)
                {
                    if (m_tRaidReadyVFX == null)
                    {
                        m_tRaidReadyVFX = VFXFactory.Instance.CreateRaidReadyAction(_creature.Card, _overlayVFXRoot);
                    }
                }
                else
                {
                    TryDespawnVFX(ref m_tRaidReadyVFX);
                }
                    // While the view is faded, with alpha below 1 as during the full-screen view,
                    // the overlay root is hidden if any VFX exists. With no VFX left, the root
                    // keeps its current active state.
                    bool hasSomeVFXActive = _summoningSicknessVFX != null || _disabledVFX != null || _cantAttackVFX != null || m_tRaidReadyVFX != null;
                    if (canvasGroup.alpha < 1.0f && hasSomeVFXActive)
                    {
                        _overlayVFXRoot.gameObject.SetActive(false);
                    }
                    else if(hasSomeVFXActive)
                    {
                        _overlayVFXRoot.gameObject.SetActive(true);
                    }

                    // Icon tints follow the disabled and can't-block state after every update.
                    SetEffectIconsColors();
            }
        }

        /// <summary>
        /// Despawns immediately into the "VFX" pool without a fade, clears the caller's field
        /// through ref, and reports whether anything was removed.
        /// </summary>
        protected bool TryDespawnVFX(ref Transform tVFX)
        {
            if (tVFX != null)
            {
                PoolManager.Pools["VFX"].Despawn(tVFX);
                tVFX = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows the back face taken from the DoubleSidedBase source card, and does nothing unless
        /// that card and its Creature exist. The view is rebound to the back-face creature and
        /// every setter is run again. SetArt comes before SetBackground because SetBackground
        /// frames with the art data.
        /// </summary>
        public void ShowTransformedCreature()
        {
            DoubleSidedBase meldBase = _creature.GetComponent<DoubleSidedBase>();
            Card card = null;
            Creature backfaceCreature = null;
            if (meldBase != null)
            {
                card = meldBase.SourceCard;
                backfaceCreature = card.GetComponent<Creature>();
            }
    
            if (card != null && backfaceCreature != null)
            {
                SetHidden(false);

                SetCreature(backfaceCreature);
                SetDescription(DescriptionGenerator.GetDescriptionLocalized(card), false);
                SetFullscreenTitle(DescriptionGenerator.GetFullscreenTitleLocalized(card));
                SetRarity(card.Data.Series, card.Data.Rarity);

                var art = card.GetComponent<CardArt>();
                SetHexproof(backfaceCreature.IsHexproofActive);
                SetArt(art);
                SetBackground(art.Data, backfaceCreature.Card.Data.Series);
                SetTitle(DescriptionGenerator.GetTitleLocalized(card));
                SetColor(card.GetComponent<Mana>().Cost);
                SetTypes(card.Data.Types);
                SetConvertedCastingCost(backfaceCreature.GetComponent<Mana>().ConvertedCastingCost);
                SetPowerToughness(backfaceCreature.CurrentPower, backfaceCreature.CurrentToughness);
                
                List<IEvergreenBase> EffectList = new List<IEvergreenBase>(backfaceCreature.GetComponents<IEvergreenBase>());
                GameUtility.RemoveNonDisplayEvergreens(backfaceCreature.Card, EffectList);

                SetEffectIcons(EffectList);
                SetMaskOpacity(1.0f);

                var data = card.GetComponent<CardArt>().Data;
                // A second request framed with FullscreenRect; unlike SetBackground, it is not
                // stored in _artRequest, so neither OnDisable nor a later SetBackground cancels
                // it.
                ArtManager.RequestFramedRawImage(
                    data, ArtManager.GetCardArtPath(card.Data.Series.ToString(), data.ArtId), 
                    ImageBackground, data.FullscreenRect);    
            }
        }

        /// <summary>
        /// Turns on the preview-only objects, then animates from the current rect and size to the
        /// art's full-screen rect and the preview reference size, moving toward target. The
        /// full-screen art view is enabled only after the animation finishes.
        /// </summary>
        private IEnumerator GoToFullscreenSizeAndWait(Transform target)
        {
            foreach (var item in _activateOnPreview)
            {
                item.SetActive(true);
            }
            yield return StartCoroutine(
                AnimateSizeChange(_currentRect, _cardArt.Data.FullscreenRect.CreateRectFromData(),
                    durationAnimPreviewSize, _currentSize, Constants.kPreviewReference, _goToPreviewTween,
                    delayBeforeAnimPreviewSize, target));
            SetFullscreenArtViewDisabled(false);
        }

        /// <summary>
        /// Reverse of the grow step: shrinks to the hand rect and creature reference size toward
        /// target, then hides the preview-only objects and disables the full-screen art view.
        /// </summary>
        private IEnumerator GoToCreatureSizeAndWait(Transform target)
        {
            yield return StartCoroutine(
                AnimateSizeChange(_currentRect, _cardArt.Data.HandFullRect.CreateRectFromData(),
                    durationAnimCreatureSize, _currentSize, Constants.kCreatureReference,
                    _goToCreatureSizeTween, delayBeforeAnimCreatureSize, target));
            foreach (var item in _activateOnPreview)
            {
                item.SetActive(false);
            }
            SetFullscreenArtViewDisabled(true);
        }

        /// <summary>
        /// Runs only when no clone exists. The selection state is recorded before deselecting, and
        /// the clone is placed at this view's position with a centred pivot at creature size under
        /// a new backdrop. The original is faded to alpha 0 and its overlay hidden, so only the
        /// clone shows while it grows to the screen centre node. Tap handlers on the clone and the
        /// backdrop are attached only after it arrives.
        /// </summary>
        public IEnumerator DoShowCardHelp()
        {
            if (_clone == null)
            {
                GameSFXFactory.Instance.PlayZoomIn();

                GameController.Instance.SetParticleVisibility(false);
                _wasSelectedBeforeFullscreen = _selector != null;
                SetSelected(false);
                _clone = CloneView();
                _clone.SetSelected(false);
                _clone.transform.localRotation = Quaternion.identity;

                if (_animationParent == null)
                {
                    _animationParent = FindObjectOfType<GameContext>().AnimationParent;
                }

                _backdrop = Instantiate(GameContext.Instance.BackdropPrefab) as GameObject;
                _backdrop.transform.SetParent(_animationParent, false);
                _clone.transform.SetParent(_backdrop.transform, false);
                // The layer is copied from the animation parent so the clone renders with the
                // backdrop rather than with the board.
                _clone.gameObject.SetLayerRecursively(_animationParent.gameObject.layer);

                _clone.transform.position = transform.position;
                ((RectTransform)_clone.transform).pivot = new Vector2(0.5f, 0.5f);
                _clone.SetToCreatureSize();
                SetMaskOpacity(0.0f);

                if (_overlayVFXRoot != null)
                {
                    _overlayVFXRoot.gameObject.SetActive(false);
                    _cantAttackIcon.SetActive(false);
                    _clone._cantAttackIcon.SetActive(false);
                }

                yield return StartCoroutine(_clone.GoToFullscreenSizeAndWait(GameContext.Instance.ScreenCenterNode));

                var tapRecognizer = _clone.GetComponent<UITapRecognizer>();
                // RemoveAllListeners drops runtime listeners carried over from the original before
                // the dismiss handler is added.
                tapRecognizer.OnGestureValid.RemoveAllListeners();
                tapRecognizer.OnGestureValid.AddListener(DismissFullscreenEvent);

                var backdropTap = _backdrop.GetComponent<UITapRecognizer>();
                backdropTap.OnGestureValid.RemoveAllListeners();
                backdropTap.OnGestureValid.AddListener(DismissFullscreenEvent);

                // The tutorial's card-detail hook is wrapped as a task and started only when Prime
                // returns true.
                var task = CoreTask.Wrap(TutorialController.Instance.OnShowCardDetail(GetCard()));
                if (task.Prime())
                    StartCoroutine(task);
            }
        }

        /// <summary>
        /// Closes nothing itself; it only raises OnDismissFullscreenEvent when a dispatcher is
        /// assigned.
        /// </summary>
        public void DismissFullscreenEvent()
        {
            if(fullscreenDispatcher != null)
                fullscreenDispatcher.OnDismissFullscreenEvent.Invoke();
        }

        /// <summary>
        /// A coroutine can't be started on an inactive GameObject, so when this view has been
        /// deactivated the clone launches the close sequence instead.
        /// </summary>
        public void CloseFullscreen()
        {
            if (_clone != null)
            {
                GameSFXFactory.Instance.PlayZoomOut();

                MonoBehaviour coroutineLauncher = this;
                if (!gameObject.activeSelf)
                {
                    //if the card was destroyed, use the clone to launch the coroutine
                    coroutineLauncher = _clone;
                }
                coroutineLauncher.StartCoroutine(DoCloseFullscreen());
            }
        }

        /// <summary>
        /// Clears the clone's tap handlers, plays the backdrop tween if present and shrinks the
        /// clone onto this transform. It then restores the overlay, the can't-attack icon and full
        /// opacity, destroys clone and backdrop, reselects if needed and turns particles back on.
        /// Destroy is deferred to the end of the frame and no yield follows it, so the method
        /// finishes even when the clone is the launcher. Setting _clone to null lets DoShowCardHelp
        /// run again.
        /// </summary>
        private IEnumerator DoCloseFullscreen()
        {
            var tapRecognizer = _clone.GetComponent<UITapRecognizer>();
            tapRecognizer.OnGestureValid.RemoveAllListeners();

            var tween = _backdrop.GetComponent<TweenGroup>();
            if (tween != null)
                tween.PlayGroup();
            yield return _clone.StartCoroutine(_clone.GoToCreatureSizeAndWait(transform));
            if (_overlayVFXRoot != null)
            {
                _overlayVFXRoot.gameObject.SetActive(true);
                if (_creature.HasCantAttack)
                {
                    _cantAttackIcon.SetActive(true);
                }
            }
            SetMaskOpacity(1.0f);
            Destroy(_clone.gameObject);
            _clone = null;

            Destroy(_backdrop);

            if (_wasSelectedBeforeFullscreen)
            {
                SetSelected(true);
            }

            GameController.Instance.SetParticleVisibility(true);
        }

        /// <summary>
        /// Tints the base and variant icons red either when the creature is disabled, or for
        /// Defender, Reach and Vigilance while it can't block; all others turn white. &amp;&amp;
        /// binds tighter than ||, so forceRemove only cancels the can't-block case, and a disabled
        /// creature stays red.
        /// </summary>
        public void SetEffectIconsColors(bool forceRemove = false)
        {
            foreach (var icon in _effectIcons)
            {
                if (icon.Value != null)
                {

                    var iconView = icon.Value.GetComponent<UGUIEvergreenIconView>();
                    if (iconView != null)
                    {
                        if ((_creature.IsDisabled) || (_creature.HasCantBlock && (icon.Key == EvergreenType.Defender || icon.Key == EvergreenType.Reach || icon.Key == EvergreenType.Vigilance)) && !forceRemove)
                        {
                            if (iconView.BaseIcon != null)
                            {
                                iconView.BaseIcon.color = Color.red;
                            }
                            if (iconView.VariantIcon != null)
                            {
                                iconView.VariantIcon.color = Color.red;
                            }
                        }
                        else
                        {
                            if (iconView.BaseIcon != null)
                            {
                                iconView.BaseIcon.color = Color.white;
                            }
                            if (iconView.VariantIcon != null)
                            {
                                iconView.VariantIcon.color = Color.white;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plays the attack sound and then the left or right attack tween chosen by the caller.
        /// </summary>
        public void PlayAttack(bool isLeft)
        {
            GameSFXFactory.Instance.PlayCreatureAttack();
            if (isLeft)
            {
                _tweenAttackLeft.PlayGroup();
            }
            else
            {
                _tweenAttackRight.PlayGroup();
            }
        }

        public void PlayDefend()
        {
            _tweenDefend.PlayGroup();
        }

        /// <summary>
        /// Yields for the chosen tween's Duration so a caller can wait for the transform animation
        /// to finish; it uses the attack sound.
        /// </summary>
        public IEnumerator PlayTransform(bool isFront)
        {
            GameSFXFactory.Instance.PlayCreatureAttack();
            if (isFront)
            {
                _tweenTransformFront.PlayGroup();
                yield return new WaitForSeconds(_tweenTransformFront.Duration);
            }
            else
            {
                _tweenTransformBack.PlayGroup();
                yield return new WaitForSeconds(_tweenTransformBack.Duration);
            }

            yield break;
        }

        /// <summary>
        /// Returns early while a tutorial popup blocks the CardFullView input. Otherwise the show
        /// event is raised with PlayerId and CreatureId only in the Main phase while the human
        /// player's controller is not locked and a dispatcher is assigned.
        /// </summary>
        public void OnHelpClick()
        {
            if (ApplicationContextProxy.Encounter != null &&
                ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.ShowingPopup())
            {
                if(ApplicationContextProxy.Encounter.CurrentTutorial.Data.BlockInputs != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.BlockInputs.Contains(EncounterTutorialBlockInputData.CardFullView))
                {
                    return;
                }
            }
            var playerController = GameController.Instance.GetHumanPlayer();
            if(fullscreenDispatcher != null && playerController.Player.Phase == Phase.Main && !playerController.Locked)
                fullscreenDispatcher.OnShowCreatureSlotFullscreenEvent.Invoke(PlayerId, CreatureId);
        }
    }

}
