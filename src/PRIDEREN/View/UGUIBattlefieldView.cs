/*
 * Shows one side of the battlefield as UGUI creature cards and plays its attack and death
 * animations. SetCreatures binds a creature list to a pool of views, reusing them by index and
 * hiding any left over. The two coroutines find views by creature or id and spawn VFX at their
 * positions. Start must run before DoAnimateAttack, because that coroutine uses the VFX factory
 * Start caches. SetPlayer and SetCreatures must run before OnHelpClick.
 */
using Lorrorio.Core;
using Lorrorio.Core.Extensions;
using PRIDEREN.Effects;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using PathologicalGames;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PRIDEREN.View
{
    public class UGUIBattlefieldView : MonoBehaviour
    {
        public IFullscreenEventDispatcher fullscreenDispatcher { get; set; }

        public List<UGUICreatureView> CreatureViews
        {
            get
            {
                return _creatureViews;
            }
        }

        public bool LeftSide
        {
            get
            {
                return _leftSide;
            }
        }

        public float DelayBetweenAttack
        {
            get
            {
                return _delayBetweenAttack;
            }
        }

        [SerializeField]
        private Transform _creatureField;
        [SerializeField]
        private float _delayBetweenAttack = 1;
        [SerializeField]
        private bool _leftSide;
        [SerializeField, ShowName]
        private Lorrorio.Tween.TweenGroup _onCreatureDieTween;
        /// <summary>
        /// Pooled prefab spawned on the dying creature's clone for every destroyed creature.
        /// </summary>
        [SerializeField]
        private Transform _onCreatureDieVFXPrefab;
        /// <summary>
        /// Pooled prefab added on top of the death VFX, only when the card has afterlife.
        /// </summary>
        [SerializeField]
        private Transform m_tOnAfterLifeVFXPrefab;
        /// <summary>
        /// Local offset between neighbouring slots; slot n sits at n times this vector.
        /// </summary>
        [SerializeField]
        private Vector3 _creatureSpacing;
        /// <summary>
        /// Parent for the hit VFX spawned in DoAnimateAttack, so they are not nested under a card.
        /// </summary>
        [SerializeField]
        private Transform _animationParent;

        /// <summary>
        /// Views are created lazily and only hidden, never removed, so the list only grows.
        /// </summary>
        private readonly List<UGUICreatureView> _creatureViews = new List<UGUICreatureView>();
        private Player _player;
        /// <summary>
        /// Delay in seconds passed to Destroy for a damage text object.
        /// </summary>
        private const float kTextDurationType = 2;
        /// <summary>
        /// Kept only so OnHelpClick can pass the same list to the fullscreen dispatcher.
        /// </summary>
        private List<Creature> _creatures;

        private VFXFactory _vfxFactory;

        #region UNITY METHODS

        private void Start()
        {
            _vfxFactory = VFXFactory.Instance;
        }

        #endregion

        /// <summary>
        /// Walks the list back to front, so view i shows creatures[Count - 1 - i]. With three
        /// creatures, view 0 shows the last creature at slot 2 and view 2 shows the first at slot
        /// 0.
        /// </summary>
        public void SetCreatures(List<Creature> creatures)
        {
            _creatures = creatures;
            int i;

            for (i = 0; i < creatures.Count; ++i)
            {
                Creature creature = creatures[creatures.Count - 1 - i];
                // A creature flagged as having lost reinforcement is healed here and its flag is
                // cleared at the end of this pass. A second call in the same state does not heal
                // it again.
                if (creature.LostReinforcement)
                {
                    creature.HealKeepAlive();
                }
                
                UGUICreatureView view;
                // A missing view is built on the field's layer and parented without keeping world
                // position, so it takes the field's local space.
                if (_creatureViews.Count <= i)
                {
                    view = SingletonBehaviour<UGUIViewFactory>.Instance.CreateCreatureView(_leftSide);
                    view.gameObject.SetLayerRecursively(_creatureField.gameObject.layer);
                    view.fullscreenDispatcher = fullscreenDispatcher;
                    view.transform.SetParent(_creatureField, false);
                    _creatureViews.Add(view);
                }
                else
                {
                    view = _creatureViews[i];
                }

                view.SetHidden(false);

                view.SetCreature(creature);

                view.SetDescription(DescriptionGenerator.GetDescriptionLocalized(creature.Card), false);
                view.SetFullscreenTitle(DescriptionGenerator.GetFullscreenTitleLocalized(creature.Card));
                view.SetRarity(creature.Card.Data.Series, creature.Card.Data.Rarity);

                CardArt cardArt = creature.Card.GetComponent<CardArt>();
                view.SetHexproof(creature.IsHexproofActive);
                view.SetArt(cardArt);
                view.SetBackground(cardArt.Data, creature.Card.Data.Series);
                view.SetToCreatureSize();
                view.SetTitle(DescriptionGenerator.GetTitleLocalized(creature.Card));
                view.SetColor(creature.Card.GetComponent<Mana>().Cost);

                view.SetTypes(creature.Card.Data.Types);
                view.SetConvertedCastingCost(creature.GetComponent<Mana>().ConvertedCastingCost);
                view.SetPowerToughness(creature.CurrentPower, creature.CurrentToughness);

                // The list is a copy, so the filter drops non-display evergreens from the icons
                // only and not from the creature.
                List<IEvergreenBase> effects = new List<IEvergreenBase>(creature.GetComponents<IEvergreenBase>());
                GameUtility.RemoveNonDisplayEvergreens(creature.Card, effects);

                view.SetEffectIcons(effects);

                // Only views still under the field are placed in a slot; a view moved under
                // another parent keeps its position.
                if (view.transform.parent == _creatureField)
                {
                    Vector3 position = view.transform.localPosition;
                    position = (creatures.Count - 1 - i) * _creatureSpacing;
                    view.transform.localPosition = position;
                }
                // The sibling index follows the view index, so the last creature comes first in
                // the hierarchy.
                view.transform.SetSiblingIndex(i);

                view.SetMaskOpacity(1);
                // Passes true when the creature cannot show overlay VFX.
                view.SetOverlayVFX(!creature.CanShowOverlayVFX);

                // Sums ReinforceCount over all Reinforced components; counts of 1 and 2 show as 3.
                int iNumberOfReinforcements = 0;
                Reinforced[] components = creature.GetComponents<Reinforced>();
                for (int j = 0; j < components.Length; ++j)
                {
                    iNumberOfReinforcements += components[j].ReinforceCount;
                }
                view.SetNumberOfReinforcements(iNumberOfReinforcements);

                creature.LostReinforcement = false;
            }

            // Continues from the creature count, hiding every spare view from an earlier, longer
            // list.
            for (; i < _creatureViews.Count; ++i)
            {
                _creatureViews[i].SetHidden(true);
            }
        }

        public void SetPlayer(Player player)
        {
            _player = player;
        }

        /// <summary>
        /// Runs to completion without yielding, so it ends in the frame it starts. With no damage
        /// entries nothing is shown.
        /// </summary>
        public IEnumerator DoAnimateAttack(AttackResult result, UGUIPlaneswalkerView oppponentView, bool isStrikeBack, bool enraged = false)
        {
            if (result.Damage.Count == 0)
            {
                yield break;
            }

            // Searches every battlefield in the scene by id, so a null view only skips the attack
            // animation.
            UGUICreatureView attackerView = GetCreatureView(result.Attacker.Id);

            // The attacker's swing plays on a normal attack, or on a strike back only when first
            // strike is active.
            if (!isStrikeBack || result.Attacker.IsFirstStrikeActive)
            {
                if (attackerView != null)
                {
                    attackerView.PlayAttack(_leftSide);
                }
            } 

            for (int i = 0; i < result.Damage.Count; ++i)
            {
                DamageResult damage = result.Damage[i];
                // A damage entry with no creature target counts as a hit on the opposing
                // planeswalker view.
                if (null != damage.TargetCreature)
                {
                    UGUICreatureView defense = GetCreatureView(damage.TargetCreature.Id);

                    UGUIDamageText damageText = null;
                    if (null != defense)
                    {
                        if (!isStrikeBack || result.Attacker.IsFirstStrikeActive)
                        {
                            // The hit effect is created for the side opposite this battlefield and
                            // placed at the defender's world position.
                            Transform fight = _vfxFactory.CreatureOnCreatureHit(!_leftSide);
                            fight.SetParent(_animationParent, false);
                            fight.position = defense.transform.position;

                            // Power is the sum over all damage entries, not this target alone.
                            // Entries of 2 and 3 set 5 on each spawned effect.
                            float fTotalDamage = 0;
                            foreach (DamageResult dmgResult in result.Damage)
                            {
                                fTotalDamage += dmgResult.Damage;
                            }

                            fight.GetComponentInChildren<Animator>().SetFloat("Power", fTotalDamage);

                            defense.PlayDefend();
                        }
                    }

                    if (null != damageText)
                    {
                        Destroy(damageText.gameObject, kTextDurationType);
                    }
                }
                else if (oppponentView != null)
                {
                    Transform fight = enraged ? _vfxFactory.CreatureOnPlaneswalkerEnragedHit(!_leftSide) : _vfxFactory.CreatureOnPlaneswalkerHit(!_leftSide);

                    fight.SetParent(_animationParent, false);
                    fight.position = oppponentView.transform.position;

                    float fTotalDamage = 0;
                    foreach (DamageResult dmgResult in result.Damage)
                    {
                        fTotalDamage += dmgResult.Damage;
                    }

                    fight.GetComponentInChildren<Animator>().SetFloat("Power", fTotalDamage);
                }
            }
        }

        /// <summary>
        /// Plays death for each view bound to this creature, only once the creature is destroyed. A
        /// clone plays the tween while the original view is blanked, so the slot stays in place for
        /// later rebinding.
        /// </summary>
        public IEnumerator DoDiscardDestroyedCreature(Creature creature)
        {
            foreach (UGUICreatureView creatureView in CreatureViews)
            {
                if (creature == creatureView.Creature && creature.IsDestroyed)
                {
                    UGUICreatureView clone = creatureView.CloneView();

					// Hides the original card so that only the animated clone is seen.
					creatureView.SetMaskOpacity(0);
                    creatureView.SetOverlayVFX(true);

                    // The clone shares the original's parent and world position, so the tween
                    // starts from where the card was.
                    clone.transform.SetParent(creatureView.transform.parent, false);
                    clone.transform.position = creatureView.transform.position;

                    Transform tVfxAfterlife = null;
                    bool bSpawnDestroy = true;
                   
                    if (creature.Card.HasAfterlife())
                    {
                        tVfxAfterlife = PoolManager.Pools[Constants.kVFXPoolName].Spawn(m_tOnAfterLifeVFXPrefab);
                        tVfxAfterlife.SetParent(clone.transform, false);
                    }


                    Transform vfx = null;
                    if (bSpawnDestroy)
                    {
                        vfx = PoolManager.Pools[Constants.kVFXPoolName].Spawn(_onCreatureDieVFXPrefab);
                        vfx.SetParent(clone.transform, false);
                    }
                    
                    SingletonBehaviour<GameSFXFactory>.Instance.PlayCreatureDie(); 

                    // Points the shared death tween at the clone before playing it.
                    _onCreatureDieTween.OverrideAllTargets(clone.transform);

                    Lorrorio.Core.CoreTask task = Lorrorio.Core.CoreTask.Wrap(_onCreatureDieTween.PlayAndWait());

                    // Waits for the tween only when Prime returns true; otherwise cleanup happens
                    // at once.
                    if (task.Prime())
                    {
                        yield return StartCoroutine(task);
                    }

                    // VFX are despawned back to the pool before the clone is destroyed, because
                    // destroying the clone would also destroy these child instances.
                    if (vfx != null)
                    {
                        PoolManager.Pools[Constants.kVFXPoolName].Despawn(vfx);
                    }

                    if (tVfxAfterlife != null)
                    {
                        PoolManager.Pools[Constants.kVFXPoolName].Despawn(tVfxAfterlife);
                    }
                    
                    DestroyImmediate(clone.gameObject);
                }
            }
        }

        /// <summary>
        /// Returns null when no view is bound to the creature.
        /// </summary>
        public UGUICreatureView GetCreatureView(Creature creature)
        {
            return _creatureViews.Find((view) => { return view.Creature == creature; });
        }

        /// <summary>
        /// Matches on the card of each view's creature and returns the first match, or null.
        /// </summary>
        public UGUICreatureView GetCreatureView(Card card)
        {
            return _creatureViews.Find((view) => { return view.Creature.Card == card; });
        }

        /// <summary>
        /// Looks across all active battlefield views in the scene, so it finds targets on the
        /// opposing side too. Returns the first view whose CreatureId equals id, or null.
        /// </summary>
        private static UGUICreatureView GetCreatureView(string id)
        {
            UGUIBattlefieldView[] battlefields = GameObject.FindObjectsOfType<UGUIBattlefieldView>();
            
            for (int i = 0; i < battlefields.Length; ++i)
            {
                for (int j = 0; j < battlefields[i]._creatureViews.Count; ++j)
                {
                    if (string.Equals(battlefields[i]._creatureViews[j].CreatureId, id))
                    {
                        return battlefields[i]._creatureViews[j];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Sends the first creature with the whole list, so SetCreatures must have run with at
        /// least one creature.
        /// </summary>
        public void OnHelpClick()
        {
            if (fullscreenDispatcher != null)
            {
                fullscreenDispatcher.OnShowCreaturesDescriptionEvent.Invoke(_player, _creatures[0], _creatures);
            }
        }
    }
}
