/*
 * Spawns pooled visual effects from the "VFX" pool for card and game events, and places them under
 * GameContext.Instance.AnimationParent at a card's on-screen position, a given point, or a given
 * parent. Most coroutine methods end at once when Animated is false. Methods that return a
 * Transform ignore Animated and hand the spawned instance to the caller, who then positions it or
 * stops it as needed. Trails run through the CreatTrailWithDelay overloads into
 * MoveTrailFromSourceCardToTarget. That method moves the trail along a curve, spawns an optional
 * impact prefab at the target, and despawns the trail after _trailDelayBeforeDespawn seconds.
 * Awake publishes the component in the static Instance, and OnDestroy clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Tween;
using Lorrorio.Core;
using PRIDEREN.Context;
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Linq;
using PathologicalGames;
using PRIDEREN;
using PRIDEREN.Controller;
using PRIDEREN.View;

/// <summary>
/// Create the VFX associated with visual actions happening in the game
/// </summary>
public class VFXFactory : MonoBehaviour
{
    /// <summary>
    /// CreatureOnCreatureHit and both CreatureOnPlaneswalker methods call RefreshSide on this
    /// prefab's ReverseVFX component without a null check, so these hit prefabs must carry that
    /// component; the creature selection prefab is spawned without it.
    /// </summary>
    [Header("Creature")]
    [SerializeField]
    private Transform _creatureOnCreatureHitPrefab;
    [SerializeField]
    private Transform _creatureOnPlaneswalkerPrefab;
    [SerializeField]
    private Transform _creatureOnPlaneswalkerEnragedPrefab;
    [SerializeField]
    private Transform _creatureSelectionPrefab;
    /// <summary>
    /// Both planeswalker prefabs are flipped through ReverseVFX.RefreshSide, so each needs that
    /// component on its root.
    /// </summary>
    [Header("Planeswalker")]
    [SerializeField]
    private Transform _planeswalkerSelectionPrefab;
    [SerializeField]
    private Transform _planeswalkerShinePrefab;
    /// <summary>
    /// These four are spawned under the animation parent and moved to the last sibling by the
    /// CreateEnrage* and CreateSupercharge* methods.
    /// </summary>
    [Header("Game Rules")]
    [SerializeField]
    private Transform _enrageActivationPrefab;
    [SerializeField]
    private Transform _enrageShinePrefab;
    [SerializeField]
    private Transform _superchargeActivationPrefab;
    [SerializeField]
    private Transform _superchargeShinePrefab;
    [Header("Evergreens")]
    [SerializeField]
    private Transform _lifelinkAction;
    /// <summary>
    /// Seconds CreateLifelinkAction waits after the burst before the lifelink trail starts moving
    /// toward the controller's life pivot.
    /// </summary>
    [SerializeField]
    private float _lifelinkTrailDelay;
    [SerializeField]
    private Transform _lifelinkTrail;
    [SerializeField]
    private Transform _regenerateAction;
    [SerializeField]
    private Transform _deathtouchAction;
    [SerializeField]
    private Transform _defenderAction;
    [SerializeField]
    private Transform _doubleStrikeAction;
    [SerializeField]
    private Transform _firstStrikeAction;
    [SerializeField]
    private Transform _renownAction;
    [SerializeField]
    private Transform _flashAction;
    [SerializeField]
    private Transform _flyingAction;
    [SerializeField]
    private Transform _hasteAction;
    [SerializeField]
    private Transform _indestructableAction;
    [SerializeField]
    private Transform _reachAction;
    [SerializeField]
    private Transform _trampleAction;
    [SerializeField]
    private Transform _vigilanceAction;
    [SerializeField]
    private Transform _protectionAction;
    /// <summary>
    /// Spawned by CreateRaidReadyAction and cast to RectTransform, so the prefab root must be a UI
    /// RectTransform like the summoning sickness, disabled and can't attack prefabs.
    /// </summary>
    [SerializeField]
    private Transform m_tRaidReadyAction;
    /// <summary>
    /// Wait in seconds before a stat trail starts moving; CreateModifyStatTrail passes it to
    /// CreatTrailWithDelay.
    /// </summary>
    [SerializeField]
    private float _modifyStatTrailDelay;
    [SerializeField]
    private Transform _modifyStatTrail;
    /// <summary>
    /// The battlefield pair (_buffAction/_debuffAction) is the impact for targets on the
    /// battlefield. The hand pair is used when targetInBattlefield is false.
    /// </summary>
    [SerializeField]
    private Transform _buffAction;
    [SerializeField]
    private Transform _buffHandAction;
    [SerializeField]
    private Transform _debuffAction;
    [SerializeField]
    private Transform _debuffHandAction;
    /// <summary>
    /// Optional: CreateModifyStatAdapt spawns nothing when this is unassigned.
    /// </summary>
    [SerializeField]
    private Transform _buffAddapted;
    [SerializeField]
    private float _gainLifeTrailDelay;
    [SerializeField]
    private Transform _gainLifeTrail;
    [SerializeField]
    private Transform _gainLifeAction;
    /// <summary>
    /// Each trail below pairs a delay with a trail prefab and, for damage and life gain, an impact
    /// prefab spawned at the target when the trail arrives.
    /// </summary>
    [SerializeField]
    private float _directDamageTrailDelay;
    [SerializeField]
    private Transform _directDamageTrail;
    [SerializeField]
    private Transform _directDamageAction;
    [SerializeField]
    private float _destroyCreatureTrailDelay;
    [SerializeField]
    private Transform _destroyCreatureTrail;
    /// <summary>
    /// CreateEnrageAnimation waits on this instance until the pool no longer reports it as spawned,
    /// so something other than that method must despawn it.
    /// </summary>
    [SerializeField]
    private Transform m_pPrefabEnrageAction;
    [SerializeField]
    private Transform _planeswalkerAbilityTrail;

    [Header("Planeswalker Ability")]
    [SerializeField]
    private GameObject _planeswalkerAbilityFill;
    [SerializeField]
    private GameObject _planeswalkerAbilityActivation;

    [Header("Action Trail")]
    [SerializeField]
    private float _trailDelayBeforeDespawn = 2f;

    [Header("Cards Effects")]
    [SerializeField]
    private Transform _addEffectIconAction;
    [SerializeField]
    private Transform _removeEffectIconAction;
    /// <summary>
    /// These UI overlays are cast to RectTransform on spawn and stretched to their parent, so each
    /// prefab root must be a RectTransform.
    /// </summary>
    [SerializeField]
    private Transform _summoningSicknessAction;
    [SerializeField]
    private Transform _disabledAction;
    [SerializeField]
    private Transform _exileCardAction;
    [SerializeField]
    private Transform _cantAttackAction;
    [Header("Gem")]
    [SerializeField]
    private Transform _gemShineAction;
    [SerializeField]
    private Transform _gemSupportShineAction;
    [SerializeField]
    private Transform _gemConvertAction;
    [Header("Mana")]
    [SerializeField]
    private Transform prefabManaTrailWhite;
    [SerializeField]
    private Transform prefabManaTrailBlue;
    [SerializeField]
    private Transform prefabManaTrailBlack;
    [SerializeField]
    private Transform prefabManaTrailGreen;
    [SerializeField]
    private Transform prefabManaTrailRed;
    [SerializeField]
    private Transform prefabManaTrailColorless;
    [SerializeField]
    private Transform prefabManaTrailMulticolor;
    [Header("Hexproof")]
    [SerializeField]
    private Transform prefabActivatedAbilitySpawn;
    [SerializeField]
    private Transform prefabHexproof;
    [SerializeField]
    private Transform prefabHexproofActivated;
    /// <summary>
    /// Exposed read-only through HexproofFadeOutTween and HexproofFadeInTween; nothing in this
    /// class plays them itself.
    /// </summary>
    [SerializeField]
    private TweenData hexproofFadeOutTween;
    [SerializeField]
    private TweenData hexproofFadeInTween;
    [Header("Reclaim")]
    [SerializeField]
    private Transform prefabReclaim;
    /// <summary>
    /// Also used as the wait time by DoReinforceVFX and DoAfterlifeVFX, so changing it alters all
    /// three durations.
    /// </summary>
    [SerializeField]
    private float reclaimAnimDuration = 0.5f;
    [Header("Return Hand")]
    [SerializeField]
    private Transform prefabReturnHand;
    [SerializeField]
    private float returnHandAnimDuration = 0.5f;
    [Header("Discard")]
    [SerializeField]
    private Transform prefabDiscard;
    [SerializeField]
    private float discardAnimDuration = 0.4f;
    [Header("Reinforce")]
    [SerializeField]
    private Transform prefabReinforce;
    /// <summary>
    /// Spawned instead of prefabReinforce when DoReinforceVFX is called with bLoseReinforce true.
    /// </summary>
    [SerializeField]
    private Transform prefabReinforceLost;
    [SerializeField]
    private Transform prefabAfterlife;
    [Header("Cast")]
    [SerializeField]
    private Transform onCastSpellVFXPrefab;
    [SerializeField]
    private Transform onCastHiddenTrapGemsVFXPrefab;

    /// <summary>
    /// True to display animations
    /// </summary>
    public bool Animated = true;

    /// <summary>
    /// Default visual effect factory instance
    /// </summary>
    public static VFXFactory Instance;

    /// <summary>
    /// Tween used to fade out the hexproof effect
    /// </summary>
    public TweenData HexproofFadeOutTween
    {
        get
        {
            return this.hexproofFadeOutTween;
        }
    }

    /// <summary>
    /// Tween used to fade in the hexproof effect
    /// </summary>
    public TweenData HexproofFadeInTween
    {
        get
        {
            return this.hexproofFadeInTween;
        }
    }

    /// <summary>
    /// Publishes this component as the shared Instance; if more than one VFXFactory awakens, the
    /// last one to run Awake is the one Instance refers to.
    /// </summary>
    private void Awake()
    {
        VFXFactory.Instance = this;
    }

    /// <summary>
    /// Sets Instance back to null so static callers see no factory once this component is gone.
    /// </summary>
    private void OnDestroy()
    {
        VFXFactory.Instance = null;
    }

    
    /// <summary>
    /// Spawns the reclaim effect on the card and then waits reclaimAnimDuration, so a caller that
    /// yields on this coroutine waits for the effect; with no prefab assigned it ends at once
    /// without waiting.
    /// </summary>
    public IEnumerator DoReclaimVFX(Card sourceCard)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (this.prefabReclaim != null)
        {
            Transform vfx = PoolManager.Pools["VFX"].Spawn(this.prefabReclaim);
            // Parenting comes first and the world position and rotation are set afterward. With
            // worldPositionStays false, the parent's transform would otherwise shift where the
            // effect ends up.
            vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
            // GetCardPosition and GetCardRotation fall back to Vector3.zero and
            // Quaternion.identity for a null card.
            vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
            vfx.transform.rotation = VFXFactory.GetCardRotation(sourceCard);
            yield return new WaitForSeconds(this.reclaimAnimDuration);
        }
    }

    
    /// <summary>
    /// Chooses the lost or gained reinforce prefab, places it on the card like DoReclaimVFX, and
    /// waits reclaimAnimDuration; the spawned instance is not despawned here.
    /// </summary>
    public IEnumerator DoReinforceVFX(Card sourceCard, bool bLoseReinforce = false)
    {
        if (!this.Animated)
        {
            yield break;
        }
        Transform vfx;
        if (bLoseReinforce)
        {
            vfx = PoolManager.Pools["VFX"].Spawn(this.prefabReinforceLost);
        }
        else
        {
            vfx = PoolManager.Pools["VFX"].Spawn(this.prefabReinforce);
        }

        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
        vfx.transform.rotation = VFXFactory.GetCardRotation(sourceCard);
        yield return new WaitForSeconds(this.reclaimAnimDuration);
    }

    /// <summary>
    /// Same placement and wait as DoReinforceVFX, with the afterlife prefab and no prefab null
    /// check.
    /// </summary>
    public IEnumerator DoAfterlifeVFX(Card sourceCard)
    {
        if (!this.Animated)
        {
            yield break;
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this.prefabAfterlife);

        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
        vfx.transform.rotation = VFXFactory.GetCardRotation(sourceCard);
        yield return new WaitForSeconds(this.reclaimAnimDuration);
    }
    
    /// <summary>
    /// Places the return-to-hand effect on the card and waits returnHandAnimDuration before
    /// finishing.
    /// </summary>
    public IEnumerator DoReturnToHand(Card sourceCard)
    {
        if (!this.Animated)
        {
            yield break;
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this.prefabReturnHand);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
        vfx.transform.rotation = VFXFactory.GetCardRotation(sourceCard);
        yield return new WaitForSeconds(this.returnHandAnimDuration);
    }

    
    /// <summary>
    /// Plays the hexproof sound and spawns the effect with no parent or position; the caller must
    /// place it and later despawn it. Animated is not checked.
    /// </summary>
    public Transform CreateHexproof()
    {
        GameSFXFactory.Instance.PlayHexproof();
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this.prefabHexproof);

        return vfx;
    }

    
    /// <summary>
    /// Resolves the target card to a position and defers to the Card/Vector3 overload, which then
    /// resolves the source card.
    /// </summary>
    public void CreateColoredTrail(Card sourceCard, Card targetCard, ManaData manaColor)
    {
        Vector3 target = VFXFactory.GetCardPosition(targetCard);
        this.CreateColoredTrail(sourceCard, target, manaColor);
    }

    
    public void CreateColoredTrail(Card sourceCard, Vector3 target, ManaData manaColor)
    {
        Vector3 origin = VFXFactory.GetCardPosition(sourceCard);
        this.CreateColoredTrail(origin, target, manaColor);
    }

    
    /// <summary>
    /// Maps ManaUtilities' color name for the ManaData to one of seven trail prefabs and spawns it
    /// at origin. The move is started on CoroutineHelper.Instance and not awaited, so this returns
    /// the same frame and the trail flies on its own.
    /// </summary>
    public void CreateColoredTrail(Vector3 origin, Vector3 target, ManaData manaColor)
    {
        Transform vfx = null;

        switch (ManaUtilities.GetCardColorName(manaColor))
        {
            case "Red":
                vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailRed, origin, Quaternion.identity);
                break;
            case "Blue":
                vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailBlue, origin, Quaternion.identity);
                break;
            case "Green":
                vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailGreen, origin, Quaternion.identity);
                break;
            case "White":
                vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailWhite, origin, Quaternion.identity);
                break;
            case "Black":
                vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailBlack, origin, Quaternion.identity);
                break;
            case "Multicolor":
                vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailMulticolor, origin, Quaternion.identity);
                break;
            case "Colorless":
                vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailColorless, origin, Quaternion.identity);
                break;
        }
        // No impact prefab, default direction -1 and no impact wait, so after arriving the trail
        // only waits _trailDelayBeforeDespawn before despawn.
        CoroutineHelper.Instance.StartCoroutine(this.MoveTrailFromSourceCardToTarget(origin, target, vfx.gameObject, null, -1, 0));
    }

    /// <summary>
    /// Same mapping keyed on the enum's ToString name. Renaming a ManaColor member changes which
    /// case it matches, for example Red matches only while the member is named exactly "Red".
    /// </summary>
    public void CreateColoredTrail(Vector3 origin, Vector3 target, ManaColor color)
    {
        Transform vfx = null;

        switch (color.ToString())
        {
            case "Red":
                vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailRed, origin, Quaternion.identity);
                break;
            case "Blue":
                vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailBlue, origin, Quaternion.identity);
                break;
            case "Green":
                vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailGreen, origin, Quaternion.identity);
                break;
            case "White":
                vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailWhite, origin, Quaternion.identity);
                break;
            case "Black":
                vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailBlack, origin, Quaternion.identity);
                break;
            case "Multicolor":
                vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailMulticolor, origin, Quaternion.identity);
                break;
            case "Colorless":
                vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailColorless, origin, Quaternion.identity);
                break;
        }

        CoroutineHelper.Instance.StartCoroutine(this.MoveTrailFromSourceCardToTarget(origin, target, vfx.gameObject, null, -1, 0));
    }

    /// <summary>
    /// Blocking form of the ManaData trail: the caller can yield on it to wait until the trail has
    /// arrived. It spawns nothing when Animated is false.
    /// </summary>
    public IEnumerator CreateColoredTrailBlocking(Vector3 origin, Vector3 target, ManaData manaColor)
    {
        if (!this.Animated)
        {
            yield break;
        }
        Transform vfx = null;

        string colorName = ManaUtilities.GetCardColorName(manaColor);
        if (colorName != null)
        {
            switch (colorName)
            {
                case "Red":
                    vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailRed, origin, Quaternion.identity);
                    break;
                case "Blue":
                    vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailBlue, origin, Quaternion.identity);
                    break;
                case "Green":
                    vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailGreen, origin, Quaternion.identity);
                    break;
                case "White":
                    vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailWhite, origin, Quaternion.identity);
                    break;
                case "Black":
                    vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailBlack, origin, Quaternion.identity);
                    break;
                case "Multicolor":
                    vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailMulticolor, origin, Quaternion.identity);
                    break;
                case "Colorless":
                    vfx = PoolManager.Pools["VFX"].Spawn(this.prefabManaTrailColorless, origin, Quaternion.identity);
                    break;
            }
        }

        // Yielding on the Coroutine started on CoroutineHelper suspends this method until that
        // move, including the scheduling of its despawn, completes.
        yield return CoroutineHelper.Instance.StartCoroutine(this.MoveTrailFromSourceCardToTarget(origin, target, vfx.gameObject, null, -1, 0));
    }

    
    /// <summary>
    /// Spawns the activated ability effect at the card's position and returns it to the caller
    /// without checking Animated.
    /// </summary>
    public Transform CreateActivatedAbility(Card sourceCard)
    {
        Vector3 castOrigin = VFXFactory.GetCardPosition(sourceCard);
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this.prefabActivatedAbilitySpawn, castOrigin, Quaternion.identity);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        // Position is set again because SetParent with worldPositionStays false keeps the spawn
        // position as a local offset, which moves it once the parent has a non-zero transform.
        vfx.transform.position = castOrigin;
        return vfx;
    }

    
    /// <summary>
    /// Spawns the creature-versus-creature hit and orients it with RefreshSide(isLeft). It is left
    /// unparented and unplaced for the caller to position.
    /// </summary>
    public Transform CreatureOnCreatureHit(bool isLeft)
    {
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._creatureOnCreatureHitPrefab);
        ReverseVFX rev = vfx.GetComponent<ReverseVFX>();
        rev.RefreshSide(isLeft);

        return vfx;
    }

    
    /// <summary>
    /// Same as CreatureOnCreatureHit with the planeswalker hit prefab.
    /// </summary>
    public Transform CreatureOnPlaneswalkerHit(bool isLeft)
    {
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._creatureOnPlaneswalkerPrefab);
        ReverseVFX rev = vfx.GetComponent<ReverseVFX>();
        rev.RefreshSide(isLeft);

        return vfx;
    }

    
    /// <summary>
    /// Same as CreatureOnPlaneswalkerHit with the enraged variant of the hit prefab.
    /// </summary>
    public Transform CreatureOnPlaneswalkerEnragedHit(bool isLeft)
    {
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._creatureOnPlaneswalkerEnragedPrefab);
        ReverseVFX rev = vfx.GetComponent<ReverseVFX>();
        rev.RefreshSide(isLeft);

        return vfx;
    }

    
    /// <summary>
    /// Spawns the creature selection highlight with no side flip or placement.
    /// </summary>
    public Transform CreateCreatureSelection()
    {
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._creatureSelectionPrefab);

        return vfx;
    }

    
    /// <summary>
    /// Spawns the planeswalker selection and flips it to the given side through ReverseVFX.
    /// </summary>
    public Transform CreatePlaneswalkerSelection(bool isLeft)
    {
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._planeswalkerSelectionPrefab);
        ReverseVFX rev = vfx.GetComponent<ReverseVFX>();
        rev.RefreshSide(isLeft);

        return vfx;
    }

    
    /// <summary>
    /// Spawns the lifelink burst at the card, then reuses vfx for the trail, so the Transform
    /// returned is the trail and not the burst. The trail runs on this component via the Card
    /// overload, which despawns it at once when Animated is false.
    /// </summary>
    public Transform CreateLifelinkAction(Card sourceCard)
    {
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._lifelinkAction, VFXFactory.GetCardPosition(sourceCard), Quaternion.identity);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        // Reapplies the world position after parenting, as in CreateActivatedAbility.
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);

        vfx = PoolManager.Pools["VFX"].Spawn(this._lifelinkTrail, VFXFactory.GetCardPosition(sourceCard), Quaternion.identity);
        // Reads sourceCard.Controller directly, so unlike GetCardPosition this line needs a
        // non-null card with a controller.
        Vector3 lifeTarget = sourceCard.Controller.PlaneswalkerView.LifePivot.position;
        this.StartCoroutine(this.CreatTrailWithDelay(sourceCard, lifeTarget, this._lifelinkTrailDelay, vfx.gameObject));

        return vfx;
    }

    
    /// <summary>
    /// Waits delay seconds if positive, then spawns the regenerate effect at the card and ends. A
    /// caller that yields on it waits only for the delay, not for the effect to play.
    /// </summary>
    public IEnumerator CreateRegenerateAction(Card sourceCard, float delay = 0)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._regenerateAction);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
    }

    
    /// <summary>
    /// Same pattern as CreateRegenerateAction, but plays the deathtouch sound just before spawning,
    /// after any delay.
    /// </summary>
    public IEnumerator CreateDeathtouchAction(Card sourceCard, float delay = 0)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        GameSFXFactory.Instance.PlayDeathtouch();
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._deathtouchAction);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
    }

    
    /// <summary>
    /// Delayed spawn of the trample effect at the card, same pattern as CreateRegenerateAction.
    /// </summary>
    public IEnumerator CreateTrampleAction(Card sourceCard, float delay = 0)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._trampleAction);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
    }

    
    /// <summary>
    /// Delayed spawn of the first strike effect at the card.
    /// </summary>
    public IEnumerator CreateFirstStrikeAction(Card sourceCard, float delay = 0)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._firstStrikeAction);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
    }

    
    /// <summary>
    /// Delayed spawn of the renown effect at the card.
    /// </summary>
    public IEnumerator CreateRenownAction(Card sourceCard, float delay = 0)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._renownAction);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
    }

    
    /// <summary>
    /// Delayed spawn of the double strike effect at the card.
    /// </summary>
    public IEnumerator CreateDoubleStrikeAction(Card sourceCard, float delay = 0)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._doubleStrikeAction);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
    }

    
    /// <summary>
    /// Delayed spawn of the reach effect at the card.
    /// </summary>
    public IEnumerator CreateReachAction(Card sourceCard, float delay = 0)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._reachAction);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
    }

    
    /// <summary>
    /// Delayed spawn of the vigilance effect at the card.
    /// </summary>
    public IEnumerator CreateVigilanceAction(Card sourceCard, float delay = 0)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._vigilanceAction);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
    }

    
    /// <summary>
    /// Delayed spawn of the flying effect at the card.
    /// </summary>
    public IEnumerator CreateFlyingAction(Card sourceCard, float delay = 0)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._flyingAction);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
    }

    /// <summary>
    /// Delayed spawn of the protection effect at the card.
    /// </summary>
    public IEnumerator CreateProtectionAction(Card sourceCard, float delay = 0)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._protectionAction);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
    }

    /// <summary>
    /// Spawns the activated hexproof effect at the card with no delay option and, unlike
    /// CreateHexproof, no sound.
    /// </summary>
    public IEnumerator CreateHexproofActivated(Card sourceCard)
    {
        if (!this.Animated)
        {
            yield break;
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this.prefabHexproofActivated);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
    }

    /// <summary>
    /// Delayed spawn of the indestructible effect at the card.
    /// </summary>
    public IEnumerator CreateIndestructableAction(Card sourceCard, float delay = 0)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._indestructableAction);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
    }

    /// <summary>
    /// Delayed spawn of the haste effect at the card.
    /// </summary>
    public IEnumerator CreateHasteAction(Card sourceCard, float delay = 0)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._hasteAction);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
    }

    
    /// <summary>
    /// Fits the UI overlay to the parent: zero local and anchored position and zero sizeDelta make
    /// its rect match its anchors inside the parent, and unit scale undoes any scale kept from a
    /// previous pooled use.
    /// </summary>
    public Transform CreateSummoningSicknessAction(Card sourceCard, Transform parent)
    {
        RectTransform vfx = PoolManager.Pools["VFX"].Spawn(this._summoningSicknessAction) as RectTransform;
        vfx.SetParent(parent, false);
        vfx.localPosition = Vector3.zero;
        vfx.localScale = Vector3.one;
        vfx.anchoredPosition = Vector3.zero;
        vfx.sizeDelta = Vector3.zero;

        return vfx;
    }

    
    /// <summary>
    /// Same fitting as CreateSummoningSicknessAction, with the disabled overlay prefab.
    /// </summary>
    public Transform CreateDisabledAction(Card sourceCard, Transform parent)
    {
        RectTransform vfx = PoolManager.Pools["VFX"].Spawn(this._disabledAction) as RectTransform;
        vfx.SetParent(parent, false);
        vfx.localPosition = Vector3.zero;
        vfx.localScale = Vector3.one;
        vfx.anchoredPosition = Vector3.zero;
        vfx.sizeDelta = Vector3.zero;

        return vfx;
    }

    
    /// <summary>
    /// Same fitting as CreateSummoningSicknessAction, with the can't attack overlay prefab.
    /// </summary>
    public Transform CreateCantAttackAction(Card sourceCard, Transform parent)
    {
        RectTransform vfx = PoolManager.Pools["VFX"].Spawn(this._cantAttackAction) as RectTransform;
        vfx.SetParent(parent, false);
        vfx.localPosition = Vector3.zero;
        vfx.localScale = Vector3.one;
        vfx.anchoredPosition = Vector3.zero;
        vfx.sizeDelta = Vector3.zero;

        return vfx;
    }

    /// <summary>
    /// Same fitting as CreateSummoningSicknessAction, with the raid ready prefab.
    /// </summary>
    public Transform CreateRaidReadyAction(Card sourceCard, Transform parent)
    {
        RectTransform vfx = PoolManager.Pools["VFX"].Spawn(this.m_tRaidReadyAction) as RectTransform;
        vfx.SetParent(parent, false);
        vfx.localPosition = Vector3.zero;
        vfx.localScale = Vector3.one;
        vfx.anchoredPosition = Vector3.zero;
        vfx.sizeDelta = Vector3.zero;

        return vfx;
    }

    
    /// <summary>
    /// Attaches the shine to the gem at its local origin with unit scale, so it follows the gem if
    /// the gem moves.
    /// </summary>
    public Transform CreateGemShineAction(Transform gem)
    {
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._gemShineAction);

        vfx.SetParent(gem, false);
        vfx.localPosition = Vector3.zero;
        vfx.localScale = Vector3.one;

        return vfx;
    }

    
    /// <summary>
    /// Same attachment as CreateGemShineAction, with the support shine prefab.
    /// </summary>
    public Transform CreateSupportShineAction(Transform gem)
    {
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._gemSupportShineAction);

        vfx.SetParent(gem, false);
        vfx.localPosition = Vector3.zero;
        vfx.localScale = Vector3.one;

        return vfx;
    }

    
    /// <summary>
    /// Same attachment as CreateGemShineAction, with the gem convert prefab.
    /// </summary>
    public Transform CreateGemConvertAction(Transform gem)
    {
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._gemConvertAction);

        vfx.SetParent(gem, false);
        vfx.localPosition = Vector3.zero;
        vfx.localScale = Vector3.one;

        return vfx;
    }

    /// <summary>
    /// After any delay, plays the creature-die sound, spawns the discard effect at the card and
    /// waits discardAnimDuration so a yielding caller waits for it.
    /// </summary>
    public IEnumerator DoDiscardVFX(Card sourceCard, float delay = 0)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        GameSFXFactory.Instance.PlayCreatureDie();
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this.prefabDiscard);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(sourceCard);
        yield return new WaitForSeconds(this.discardAnimDuration);
    }

    
    /// <summary>
    /// Yields one frame before spawning, so icon.position is read on the frame after the call and
    /// not at call time; nothing is spawned when the prefab is unassigned.
    /// </summary>
    public IEnumerator CreateAddEffectIconAction(Transform icon)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (this._addEffectIconAction != null)
        {
            yield return null;
            Transform vfx = PoolManager.Pools["VFX"].Spawn(this._addEffectIconAction);
            vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
            vfx.transform.position = icon.position;
        }
    }

    
    /// <summary>
    /// Mirrors CreateAddEffectIconAction with the remove-icon prefab, including the one-frame wait.
    /// </summary>
    public IEnumerator CreateRemoveEffectIconAction(Transform icon)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (this._removeEffectIconAction != null)
        {
            yield return null;
            Transform vfx = PoolManager.Pools["VFX"].Spawn(this._removeEffectIconAction);
            vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
            vfx.transform.position = icon.position;
        }
    }

    /// <summary>
    /// Clears every child ParticleSystem so a reused pooled trail does not show particles left over
    /// from its previous position before it starts at the new origin.
    /// </summary>
    private void ClearParticles(Transform vfx)
    {
        ParticleSystem[] particlesSystems = vfx.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particlesSystems.Length; i++)
        {
            particlesSystems[i].Clear();
        }
    }

    /// <summary>
    /// Spawns the planeswalker shine and flips it to the given side.
    /// </summary>
    public Transform CreatePlaneswalkerShineAction(bool isLeft)
    {
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._planeswalkerShinePrefab);
        ReverseVFX rev = vfx.GetComponent<ReverseVFX>();
        rev.RefreshSide(isLeft);

        return vfx;
    }

    /// <summary>
    /// Spawns the looping cast effect under the animation parent. SetAsLastSibling puts it last
    /// among the parent's children, so it draws above its UI siblings. Pair it with
    /// StopOnCastCardEffect to end the loop.
    /// </summary>
    public Transform CreateOnCastCardEffect()
    {
        Transform vfx = PoolManager.Pools[Constants.kVFXPoolName].Spawn(this.onCastSpellVFXPrefab);
        vfx.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.SetAsLastSibling();

        return vfx;
    }
    
    /// <summary>
    /// Fires the "StopLoop" trigger on the first Animator found in the effect's children and does
    /// nothing when there is none. It does not despawn the effect.
    /// </summary>
    public void StopOnCastCardEffect(Transform vfx)
    {
        Animator animator = vfx.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.SetTrigger("StopLoop");
        }
    }

    /// <summary>
    /// Spawns the supercharge activation under the animation parent as the last sibling, for the
    /// caller to manage.
    /// </summary>
    public Transform CreateSuperchargeActivationEffect()
    {
        Transform vfx = PoolManager.Pools[Constants.kVFXPoolName].Spawn(this._superchargeActivationPrefab);
        vfx.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.SetAsLastSibling();

        return vfx;
    }

    /// <summary>
    /// Spawns the supercharge shine the same way as the activation effect.
    /// </summary>
    public Transform CreateSuperchargeEffect()
    {
        Transform vfx = PoolManager.Pools[Constants.kVFXPoolName].Spawn(this._superchargeShinePrefab);
        vfx.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.SetAsLastSibling();

        return vfx;
    }

    /// <summary>
    /// Spawns the enrage activation under the animation parent as the last sibling.
    /// </summary>
    public Transform CreateEnrageActivationEffect()
    {
        Transform vfx = PoolManager.Pools[Constants.kVFXPoolName].Spawn(this._enrageActivationPrefab);
        vfx.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.SetAsLastSibling();

        return vfx;
    }

    /// <summary>
    /// Spawns the enrage shine the same way as the enrage activation.
    /// </summary>
    public Transform CreateEnrageEffect()
    {
        Transform vfx = PoolManager.Pools[Constants.kVFXPoolName].Spawn(this._enrageShinePrefab);
        vfx.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.SetAsLastSibling();

        return vfx;
    }

    /// <summary>
    /// Spawns the hidden trap gem cast effect under the animation parent as the last sibling.
    /// </summary>
    public Transform CreateOnCastHiddenTrapGemEffect()
    {
        Transform vfx = PoolManager.Pools[Constants.kVFXPoolName].Spawn(this.onCastHiddenTrapGemsVFXPrefab);
        vfx.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.SetAsLastSibling();

        return vfx;
    }

    
    /// <summary>
    /// Parents the exile effect to the given transform as its last child, keeping the prefab's
    /// local placement.
    /// </summary>
    public Transform CreateExileAction(Transform parent)
    {
        Transform vfx = PoolManager.Pools[Constants.kVFXPoolName].Spawn(this._exileCardAction);
        vfx.SetParent(parent, false);
        vfx.SetAsLastSibling();

        return vfx;
    }

    /// <summary>
    /// Spawns the damage trail at origin and clears stale particles. It then waits
    /// _directDamageTrailDelay, moves the trail to target and spawns _directDamageAction there.
    /// impactDelay defaults to 0, so it finishes right after the impact spawns.
    /// </summary>
    public IEnumerator CreateDirectDamageTrail(Vector3 origin, Vector3 target, int direction = -1)
    {
        if (!this.Animated)
        {
            yield break;
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._directDamageTrail, origin, Quaternion.identity);
        this.ClearParticles(vfx);

        yield return this.StartCoroutine(this.CreatTrailWithDelay(origin, target, this._directDamageTrailDelay, vfx.gameObject, this._directDamageAction, direction));
    }

    /// <summary>
    /// Same sequence as CreateDirectDamageTrail using the life-gain delay, trail and impact
    /// prefabs.
    /// </summary>
    public IEnumerator CreateGainLifeTrail(Vector3 origin, Vector3 target, int direction = -1)
    {
        if (!this.Animated)
        {
            yield break;
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._gainLifeTrail, origin, Quaternion.identity);
        this.ClearParticles(vfx);

        yield return this.StartCoroutine(this.CreatTrailWithDelay(origin, target, this._gainLifeTrailDelay, vfx.gameObject, this._gainLifeAction, direction));
    }

    /// <summary>
    /// Create the buff VFX trail.
    /// </summary>
    /// <returns>The buff trail.</returns>
    public IEnumerator CreateModifyStatTrail(Vector3 origin, Vector3 target, bool targetInBattlefield, bool isDeBuff = false, int direction = -1)
    {
        if (!this.Animated)
        {
            yield break;
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._modifyStatTrail, origin, Quaternion.identity);
        this.ClearParticles(vfx);

        // Battlefield targets get the board buff or debuff impact and others get the hand variant.
        // The 1.0 impactDelay keeps a yielding caller waiting one second after the impact appears.
        if (targetInBattlefield)
        {
            yield return this.StartCoroutine(this.CreatTrailWithDelay(origin, target, this._modifyStatTrailDelay, vfx.gameObject, isDeBuff ? this._debuffAction : this._buffAction, direction, 1.0f));
        }
        else
        {
            yield return this.StartCoroutine(this.CreatTrailWithDelay(origin, target, this._modifyStatTrailDelay, vfx.gameObject, isDeBuff ? this._debuffHandAction : this._buffHandAction, direction, 1.0f));
        }
    }

    /// <summary>
    /// Spawns the adapt effect at target, waits for WaitForParticleDeath on it, then despawns it.
    /// Unlike the other stat methods it does not check Animated and reads only target among its
    /// parameters.
    /// </summary>
    public IEnumerator CreateModifyStatAdapt(Vector3 origin, Vector3 target, bool targetInBattlefield, bool isDeBuff = false)
    {
        if (this._buffAddapted != null)
        {
            SpawnPool pPool = PathologicalGames.PoolManager.Pools["VFX"];
            Transform impact = pPool.Spawn(this._buffAddapted);
            impact.SetParent(GameContext.Instance.AnimationParent, false);
            impact.position = target;
            impact.localScale = Vector3.one;
            yield return new WaitForParticleDeath(impact);
            pPool.Despawn(impact);
        }
    }

    /// <summary>
    /// Trail-less form of CreateModifyStatTrail: it picks the impact prefab by the same battlefield
    /// and buff rules, spawns it at target and waits a fixed 0.3 seconds; the impact is not
    /// despawned here.
    /// </summary>
    public IEnumerator CreateModifyStatInstant(Vector3 origin, Vector3 target, bool targetInBattlefield, bool isDeBuff = false, int direction = -1)
    {
        if (!this.Animated)
        {
            yield break;
        }
        Transform onImpactPrefab = null;
        if (targetInBattlefield)
        {
            onImpactPrefab = isDeBuff ? this._debuffAction : this._buffAction;
        }
        else
        {
            onImpactPrefab = isDeBuff ? this._debuffHandAction : this._buffHandAction;
        }

        if (onImpactPrefab != null)
        {
            Transform impact = PoolManager.Pools["VFX"].Spawn(onImpactPrefab);
            impact.SetParent(GameContext.Instance.AnimationParent, false);
            impact.position = target;
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Moves the destroy trail after _destroyCreatureTrailDelay with no impact prefab, so only the
    /// trail's own despawn follows.
    /// </summary>
    public IEnumerator CreateDestroyTrail(Vector3 origin, Vector3 target, int direction = -1)
    {
        if (!this.Animated)
        {
            yield break;
        }
        Transform vfx = PoolManager.Pools["VFX"].Spawn(this._destroyCreatureTrail, origin, Quaternion.identity);
        this.ClearParticles(vfx);

        yield return this.StartCoroutine(this.CreatTrailWithDelay(origin, target, this._destroyCreatureTrailDelay, vfx.gameObject, null, direction));
    }

    /// <summary>
    /// After any delay, spawns the enrage effect at the card and polls every frame until the pool
    /// no longer reports it as spawned. A caller that yields on this waits for the effect's whole
    /// lifetime.
    /// </summary>
    public IEnumerator CreateEnrageAnimation(Card pSourceCard, float fDelay = 0)
    {
        if (!this.Animated)
        {
            yield break;
        }

        if (fDelay > 0)
        {
            yield return new WaitForSeconds(fDelay);
        }

        SpawnPool pSpawnPools = PoolManager.Pools["VFX"];
        Transform vfx = pSpawnPools.Spawn(this.m_pPrefabEnrageAction);
        vfx.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfx.transform.position = VFXFactory.GetCardPosition(pSourceCard);

        while (pSpawnPools.IsSpawned(vfx))
        {
            yield return null;
        }
    }

    /// <summary>
    /// Returns null when no fill prefab is assigned, otherwise the spawned Transform, unparented.
    /// </summary>
    public Transform CreatePlaneswalkerAbilityFill()
    {
        if (null == _planeswalkerAbilityFill)
        {
            return null;
        }

        return PoolManager.Pools["VFX"].Spawn(this._planeswalkerAbilityFill);
    }

    /// <summary>
    /// Returns null when no activation prefab is assigned, otherwise the spawned Transform,
    /// unparented.
    /// </summary>
    public Transform CreatePlaneswalkerAbilityActivation()
    {
        if (null == _planeswalkerAbilityActivation)
        {
            return null;
        }

        return PoolManager.Pools["VFX"].Spawn(this._planeswalkerAbilityActivation);
    }

    /// <summary>
    /// Position-based trail start: it waits delay seconds if positive, then runs the move on
    /// CoroutineHelper and waits for it to finish.
    /// </summary>
    private IEnumerator CreatTrailWithDelay(Vector3 origin, Vector3 target, float delay, GameObject vfxTrail, Transform onImpactPrefab = null, int direction = -1, float impactDelay = 0)
    {
        if (!this.Animated)
        {
            yield break;
        }
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        yield return CoroutineHelper.Instance.StartCoroutine(this.MoveTrailFromSourceCardToTarget(origin, target, vfxTrail, onImpactPrefab, direction, impactDelay));
    }

    /// <summary>
    /// The caller has already spawned the trail, so when Animated is false it is despawned here to
    /// return it to the pool. The origin is captured before the delay, so the trail starts where
    /// the card was when called.
    /// </summary>
    private IEnumerator CreatTrailWithDelay(Card sourceCard, Vector3 target, float delay, GameObject vfxTrail, Transform onImpactPrefab = null, int direction = -1, float impactDelay = 0)
    {
        if (!this.Animated)
        {
            PoolManager.Pools["VFX"].Despawn(vfxTrail.transform);
            yield break;
        }
        Vector3 origin = VFXFactory.GetCardPosition(sourceCard);

        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        yield return CoroutineHelper.Instance.StartCoroutine(this.MoveTrailFromSourceCardToTarget(origin, target, vfxTrail, onImpactPrefab, direction, impactDelay));
    }

    /// <summary>
    /// Both card positions are captured before the delay, so cards that move during the wait do not
    /// change the path.
    /// </summary>
    private IEnumerator CreatTrailWithDelay(Card sourceCard, Card targetCard, float delay, GameObject vfxTrail, Transform onImpactPrefab = null, int direction = -1, float impactDelay = 0)
    {
        if (!this.Animated)
        {
            yield break;
        }
        Vector3 origin = VFXFactory.GetCardPosition(sourceCard);
        Vector3 target = VFXFactory.GetCardPosition(targetCard);

        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        yield return CoroutineHelper.Instance.StartCoroutine(this.MoveTrailFromSourceCardToTarget(origin, target, vfxTrail, onImpactPrefab, direction, impactDelay));
    }

    /// <summary>
    /// Despawns the trail at once when Animated is false. Otherwise it parents the trail, places it
    /// at origin and runs MoveToTarget, waiting only when Prime() returns true. It then spawns the
    /// optional impact at target and waits impactDelay seconds.
    /// </summary>
    private IEnumerator MoveTrailFromSourceCardToTarget(Vector3 origin, Vector3 target, GameObject vfxTrail, Transform onImpactPrefab, int direction = -1, float impactDelay = 0)
    {
        if (!this.Animated)
        {
            PoolManager.Pools["VFX"].Despawn(vfxTrail.transform);
            yield break;
        }

        MoveWithRandomBezierCurve moveTrail = vfxTrail.GetComponent<MoveWithRandomBezierCurve>();
        // Parenting with worldPositionStays false before setting position keeps origin as the true
        // world start, as in the other spawn methods.
        vfxTrail.transform.SetParent(GameContext.Instance.AnimationParent, false);
        vfxTrail.transform.position = origin;

        CoreTask moveTask = CoreTask.Wrap(moveTrail.MoveToTarget(target, direction));
        if (moveTask.Prime())
            yield return CoroutineHelper.Instance.StartCoroutine(moveTask);

        if (onImpactPrefab != null)
        {
            Transform impact = PoolManager.Pools["VFX"].Spawn(onImpactPrefab);
            impact.SetParent(GameContext.Instance.AnimationParent, false);
            impact.position = target;
            yield return new WaitForSeconds(impactDelay);
        }
        // The despawn is started on this component and not awaited, so callers resume right after
        // the impact wait while the trail lingers for _trailDelayBeforeDespawn seconds; disabling
        // or destroying this component's GameObject stops that countdown.
        this.StartCoroutine(this.DespawnTrailAfterSeconds(vfxTrail, this._trailDelayBeforeDespawn));
    }

    /// <summary>
    /// Waits the given seconds, then returns the trail to the pool named by
    /// PRIDEREN.Constants.kVFXPoolName.
    /// </summary>
    private IEnumerator DespawnTrailAfterSeconds(GameObject trail, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        PoolManager.Pools[PRIDEREN.Constants.kVFXPoolName].Despawn(trail.transform);
    }

    /// <summary>
    /// Returns the world position of the player's planeswalker life pivot, or Vector3.zero for a
    /// null controller.
    /// </summary>
    public static Vector3 GetPlaneswalkerLifePosition(PlayerController playerController)
    {
        if (null == playerController)
        {
            return Vector3.zero;
        }

        return playerController.PlaneswalkerView.LifePivot.position;
    }

    /// <summary>
    /// Returns the planeswalker view's TrailRootPosition, or Vector3.zero for a null controller.
    /// </summary>
    public static Vector3 GetPlaneswalkerPosition(PlayerController playerController)
    {
        if (null == playerController)
        {
            return Vector3.zero;
        }

        return playerController.PlaneswalkerView.TrailRootPosition;
    }

    /// <summary>
    /// Returns Vector3.zero for a null card; otherwise it looks up the card's location and picks a
    /// view to read the position from.
    /// </summary>
    public static Vector3 GetCardPosition(Card card)
    {
        if (null == card)
        {
            return Vector3.zero;
        }

        // Needs card.Controller and its Player to be non-null; only the card itself is
        // null-checked.
        LocationType loc = card.Controller.Player.GetCardLocation(card);
        Vector3 targetPosition = Vector3.zero;

        switch (loc)
        {
            case LocationType.Battlefield:
                // On the battlefield a support gem view takes precedence over the creature view.
                // If neither exists the result stays Vector3.zero.
                GemView battlefieldGemView = card.Controller.BoardController.GetSupportGemView(card);
                if (battlefieldGemView != null)
                {
                    targetPosition = battlefieldGemView.transform.position;
                }
                else
                {
                    UGUICreatureView battlefieldCreatureView = card.Controller.BattlefieldController.BattlefieldView.GetCreatureView(card);
                    if (battlefieldCreatureView != null)
                    {
                        targetPosition = battlefieldCreatureView.transform.position;
                    }
                }
                break;
            case LocationType.Hand:
                UGUIMiniCardView handMiniCardView = card.Controller.CardController.MiniCardHandView.GetMiniCardView(card);
                if (handMiniCardView != null)
                {
                    targetPosition = handMiniCardView.transform.position;
                }
                // In hand the creature view, when one exists, overrides the mini card position
                // read just above.
                UGUICreatureView handCreatureView = card.Controller.BattlefieldController.BattlefieldView.GetCreatureView(card);
                if (handCreatureView != null)
                {
                    targetPosition = handCreatureView.transform.position;
                }
                break;
            default:
                // In any other location the mini card position is used if present. For example,
                // with no mini card view the point stays (0, 0, 0), passes through the board
                // camera's viewport conversions, and then gets the animation parent's z.
                UGUIMiniCardView miniCardView = card.Controller.CardController.MiniCardHandView.GetMiniCardView(card);
                if (miniCardView != null)
                {
                    targetPosition = miniCardView.transform.position;
                }

                BoardView boardView = card.Controller.BoardController.BoardView;
                Vector3 viewportPosition = boardView.BoardCamera.WorldToViewportPoint(targetPosition);
                targetPosition = boardView.BoardCamera.ViewportToWorldPoint(viewportPosition);

                // Finds GameContext by scene search on every call, then moves the point to the
                // animation parent's depth so effects spawned there line up with it.
                GameContext gameContext = GameObject.FindObjectOfType<GameContext>();
                targetPosition.z = gameContext.AnimationParent.position.z;
                break;
        }

        return targetPosition;
    }

    /// <summary>
    /// Returns Quaternion.identity for a null card, and otherwise picks a rotation from the card's
    /// location.
    /// </summary>
    public static Quaternion GetCardRotation(Card card)
    {
        if (null == card)
        {
            return Quaternion.identity;
        }

        LocationType loc = card.Controller.Player.GetCardLocation(card);
        Quaternion targetRotation = Quaternion.identity;

        switch (loc)
        {
            case LocationType.Battlefield:
                // On the battlefield, returns the creature view's rotation when a view exists;
                // otherwise identity is kept.
                if (card.Controller.BattlefieldController.BattlefieldView.GetCreatureView(card) != null)
                {
                    targetRotation = card.Controller.BattlefieldController.BattlefieldView.GetCreatureView(card).transform.rotation;
                }
                break;
            case LocationType.Hand:
                targetRotation = Quaternion.identity;
                break;
            // Any location other than battlefield or hand logs a message and returns identity.
            default:
                Debug.Log("Can t resolve ability from location : " + loc);
                break;
        }

        return targetRotation;
    }
}
