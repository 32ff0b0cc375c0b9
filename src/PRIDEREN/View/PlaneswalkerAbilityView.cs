/*
 * Drives one side's planeswalker ability buttons and the effects around them. SetAbilityReady acts
 * only on a change of interactable state: it plays the button's tween group forward or backward
 * and, when the button becomes ready, plays the ready sound and fill effect. The DoDistributeMana
 * coroutines spawn one pooled mana trail per point, either from match gems or from a single card
 * or player position. Each trail follows a random Bézier path to the trail root and goes back to
 * the VFX pool two seconds after it arrives. The effect methods rely on the VFXFactory found in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN;
using PRIDEREN.Model;
using PRIDEREN.Events;
using Lorrorio.Tween;
using PRIDEREN.Controller;
using PathologicalGames;

namespace PRIDEREN.View
{
    public class PlaneswalkerAbilityView : CoreMonoBehaviour
    {

        //How much to delay between each trail so we don't get them all at once.
        [SerializeField]
        float _delayBetweenTrails = 0.15f;

        [SerializeField]
        Button[] _buttons;

        public Button[] Buttons
        {
            get { return _buttons; }
        }

        [SerializeField]
        Transform _trailRoot;
        /// <summary>
        /// Falls back to this object's own position when no trail root is assigned.
        /// </summary>
        public Vector3 TrailRootPosition
        {
            get { return null != _trailRoot ? _trailRoot.position : transform.position; }
        }

        private VFXFactory _vfxFactory;
        public Transform _vfxRoot;

        /// <summary>
        /// Passed to RefreshSide on each spawned ability effect.
        /// </summary>
        public bool isLeftView = true;

        //========================================================

        void Start()
        {
            _vfxFactory = VFXFactory.FindObjectOfType<VFXFactory>();
        }

        /// <summary>
        /// Expects an index within _buttons. Passing true activates the button's object and false
        /// deactivates it, and the object is touched only when its state differs.
        /// </summary>
        public void SetAbilityLock(int index, bool isLock)
        {
            if (_buttons[index].gameObject.activeSelf != isLock)
            {
                _buttons[index].gameObject.SetActive(isLock);
            }
        }

        /// <summary>
        /// Out-of-range indices and missing buttons are ignored, and setting the state a button
        /// already has does nothing, so the tween and ready effect fire once per transition.
        /// </summary>
        public void SetAbilityReady(int index, bool ready)
        {
            if (null != _buttons && _buttons.Length > index && null != _buttons[index])
            {
                if (ready && !_buttons[index].interactable)
                {
                    _buttons[index].interactable = true;

                    TweenGroup lAbilityTween = _buttons[index].GetComponentInParent<TweenGroup>();
                    if (lAbilityTween != null)
                    {
                        lAbilityTween.PlayGroup();
                    }

                    StartCoroutine(DoAnimateAbilityReady(index));
                }
                else if (!ready && _buttons[index].interactable)
                {
                    _buttons[index].interactable = false;

                    TweenGroup lAbilityTween = _buttons[index].GetComponentInParent<TweenGroup>();
                    if (lAbilityTween != null)
                    {
                        // The group is reversed around PlayGroup so it plays backward, then
                        // reversed again for the next ready transition.
                        lAbilityTween.ReverseAll();
                        lAbilityTween.PlayGroup();
                        lAbilityTween.ReverseAll();
                    }
                }
            }
        }

        /// <summary>
        /// Spawns one trail per point of gain from match.Gems[i], so gain must not exceed the gem
        /// count. Trails start _delayBetweenTrails apart and are not awaited: with gain 3 and 0.15
        /// seconds they leave at 0, 0.15 and 0.30, and the coroutine ends at 0.45, before they
        /// land.
        /// </summary>
        public IEnumerator DoDistributeMana(int gain, Match match, int direction)
        {
            BoardView boardView = FindObjectOfType<BoardView>();

            List<CoreTask> tasks = new List<CoreTask>();
            for (int i = 0; i < gain; ++i)
            {
                Vector3 gemPosition = boardView.GridPointToWorldPosition(match.Gems[i]);
                Vector3 viewportPosition = boardView.BoardCamera.WorldToViewportPoint(gemPosition);

                // Round-trips the point through the board camera's viewport, then forces z to 800.
                gemPosition = boardView.BoardCamera.ViewportToWorldPoint(viewportPosition);

                gemPosition.z = 800;

                Transform trailFx = BoardViewFactory.Instance.CreateManaTrail(match.Type, gemPosition);

                trailFx.transform.position = gemPosition;
                MoveWithRandomBezierCurve move = trailFx.GetComponent<MoveWithRandomBezierCurve>();
               
                Vector3 destination = TrailRootPosition;

                CoreTask task = CoreTask.Wrap(move.MoveToTarget(destination, direction));
                StartCoroutine(task);

                // A listener is added on each spawn, and once the trail reaches its target it is
                // returned to the pool after two seconds.
                move.OnReachDestination.AddListener((GameObject obj) =>
                {
                    StartCoroutine(DespawnAfterSeconds(obj.transform, 2.0f));
                }); //After each bezier is over
                yield return new WaitForSeconds(_delayBetweenTrails);
                tasks.Add(task);
            }
        }

        /// <summary>
        /// Sends trails from the card's world position. The Card and PlayerController overloads
        /// both finish only when the shared position-based version does.
        /// </summary>
        public IEnumerator DoDistributeMana(int iManaGain, Model.Card pCard, int iDirection)
        {
            Vector3 vPosition = pCard.transform.position;

            yield return StartCoroutine(DoDistributeMana(iManaGain, vPosition, iDirection));
        }

        public IEnumerator DoDistributeMana(int iManaGain, PlayerController pPlayer, int iDirection)
        {
            Vector3 vPosition = pPlayer.transform.position;

            yield return StartCoroutine(DoDistributeMana(iManaGain, vPosition, iDirection));
        }

        /// <summary>
        /// Every trail starts from the same position and uses the Planeswalker gem type, unlike the
        /// match version, which follows each gem and uses the match's type.
        /// </summary>
        private IEnumerator DoDistributeMana(int iManaGain, Vector3 position, int iDirection)
        {
            BoardView boardView = FindObjectOfType<BoardView>();

            List<CoreTask> tasks = new List<CoreTask>();
            for (int i = 0; i < iManaGain; ++i)
            {
                Vector3 viewportPosition = boardView.BoardCamera.WorldToViewportPoint(position);
                Vector3 worldSpacePosition = boardView.BoardCamera.ViewportToWorldPoint(viewportPosition);

                worldSpacePosition.z = 800;

                //Pooling
                Transform lManaTrail = BoardViewFactory.Instance.CreateManaTrail(GemType.Planeswalker, worldSpacePosition);

                lManaTrail.transform.position = worldSpacePosition;
                MoveWithRandomBezierCurve move = lManaTrail.GetComponent<MoveWithRandomBezierCurve>();

                Vector3 destination = TrailRootPosition;

                CoreTask task = CoreTask.Wrap(move.MoveToTarget(destination, iDirection));
                StartCoroutine(task);

                move.OnReachDestination.AddListener((GameObject obj) =>
                {
                    StartCoroutine(DespawnAfterSeconds(obj.transform, 2.0f));
                }); //After each bezier is over
                yield return new WaitForSeconds(_delayBetweenTrails);
                tasks.Add(task);
            }
        }

        /// <summary>
        /// Plays the ready sound for the slot and places a fill effect at the local origin of
        /// _vfxRoot with unit scale, with the Animator's Step integer set to the slot index. It
        /// completes in the frame it starts.
        /// </summary>
        public IEnumerator DoAnimateAbilityReady(int index)
        {
            Lorrorio.Core.SingletonBehaviour<GameSFXFactory>.Instance.PlayPlaneswalkerAbilityReady(index);

            Transform pFxActivation = _vfxFactory.CreatePlaneswalkerAbilityFill();

            if (null != pFxActivation)
            {
                pFxActivation.parent = _vfxRoot;
                pFxActivation.localScale = Vector3.one;
                pFxActivation.localPosition = Vector3.zero;
                Animator pAnimatorFx = pFxActivation.GetComponent<Animator>();

                if (null != pAnimatorFx)
                {
                    pAnimatorFx.SetInteger("Step", index);
                }

                ReverseVFX pReverseVFX = pFxActivation.GetComponent<ReverseVFX>();
                if (pReverseVFX != null)
                {
                    pReverseVFX.RefreshSide(isLeftView);
                }
            }
            yield break;
        }

        /// <summary>
        /// Same placement and Step value as the ready effect, but with the activation effect and no
        /// sound.
        /// </summary>
        public IEnumerator DoAnimateAbilityActivation(int index)
        {
            Transform pFxActivation = _vfxFactory.CreatePlaneswalkerAbilityActivation();

            if (null != pFxActivation)
            {
                pFxActivation.parent = _vfxRoot;
                pFxActivation.localScale = Vector3.one;
                pFxActivation.localPosition = Vector3.zero;
                Animator pAnimatorFx = pFxActivation.GetComponent<Animator>();

                if (null != pAnimatorFx)
                {
                    pAnimatorFx.SetInteger("Step", index);
                }

                ReverseVFX pReverseVFX = pFxActivation.GetComponent<ReverseVFX>();
                if (pReverseVFX != null)
                {
                    pReverseVFX.RefreshSide(isLeftView);
                }
            }
            yield break;
        }

        private IEnumerator DespawnAfterSeconds(Transform target, float duration)
        {
            yield return new WaitForSeconds(duration);

            // Returns the trail to the VFX pool named in Constants.
            PoolManager.Pools[Constants.kVFXPoolName].Despawn(target);
        }
    }
}
