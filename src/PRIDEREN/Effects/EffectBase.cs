/*
 * Abstract component base that holds the bookkeeping shared by effects. It records the controller,
 * card and action that produced the effect, its duration type and turn count, and flags for icon
 * animation, newness and static permanence. Subclasses extend OnRemove for cleanup when the effect
 * ends. They extend CopyEffect so their own extra state travels along when one effect is
 * duplicated into another.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using UnityEngine;

namespace PRIDEREN.Effects
{
    /// <summary>
    /// Class for all temporary effects.
    /// Effect allows us to change values of player, creature, or array of either.
    /// </summary>
    public abstract class EffectBase : CoreMonoBehaviour, IEffect
    {
        private PlayerController _sourceController;
        private Card _sourceCard;
        /// <summary>
        /// Typed as object, so any kind of action reference can be stored. CopyEffect copies the
        /// reference, not the action.
        /// </summary>
        private object _sourceAction;

        private DurationType _durationType;
        /// <summary>
        /// Stored and copied only; nothing in this class counts it down or checks it against
        /// DurationType.
        /// </summary>
        private int _numTurnsDuration;
        private bool _staticPermanent;
        
        /// <summary>
        /// Set to true by OnRemove. CopyEffect overwrites it with the other effect's value, which
        /// can turn it back to false.
        /// </summary>
        public bool IsBeingRemoved { get; private set; }

        public PlayerController SourceController
        {
            get
            {
                return _sourceController;
            }
            set
            {
                _sourceController = value;
            }
        }
        
        public Card SourceCard
        {
            get
            {
                return _sourceCard;
            }
            set
            {
                _sourceCard = value;
            }
        }
        
        public object SourceAction
        {
            get
            {
                return _sourceAction;
            }
            set
            {
                _sourceAction = value;
            }
        }
        
        public DurationType DurationType
        {
            get
            {
                return _durationType;
            }
            set
            {
                _durationType = value;
            }
        }
        
        public bool IsStaticPermanent
        {
            get
            {
                return _staticPermanent;
            }
            set
            {
                _staticPermanent = value;
            }
        }
        
        public int NumTurnsDuration
        {
            get
            {
                return _numTurnsDuration;
            }
            set
            {
                _numTurnsDuration = value;
            }
        }

        /// <summary>
        /// Plain flag for callers; this class only initialises it to false and copies it between
        /// effects.
        /// </summary>
        private bool _shownIconAnimation;
        public bool ShownIconAnimation { get { return _shownIconAnimation; } set { _shownIconAnimation = value; }  }

        /// <summary>
        /// Starts true for each new instance and only changes through the setter or CopyEffect.
        /// </summary>
        private bool _newlyCreated = true;
        public bool NewlyCreated { get { return _newlyCreated; } set { _newlyCreated = value; } }
        
        /// <summary>
        /// Overrides should run this base, as Charmed does, so the removal flag is set. When run
        /// through StartCoroutine, yield return null delays completion by one frame.
        /// </summary>
        public virtual IEnumerator OnRemove()
        {
            IsBeingRemoved = true;
            yield return null;
            yield break;
        }
        
        /// <summary>
        /// The five source and duration fields and the removal flag are read through IEffect, so
        /// any implementation works. The animation, newness and static-permanent flags are copied
        /// only when the other effect is an EffectBase; otherwise this effect keeps its own values.
        /// The argument must not be null.
        /// </summary>
        public virtual void CopyEffect(IEffect other)
        {
            this._sourceCard = other.SourceCard;
            this._sourceController = other.SourceController;
            this._sourceAction = other.SourceAction;
            this._durationType = other.DurationType;
            this._numTurnsDuration = other.NumTurnsDuration;
            this.IsBeingRemoved = other.IsBeingRemoved;

            EffectBase otherEffectBase = other as EffectBase;

            if (otherEffectBase != null)
            {
                this._shownIconAnimation = otherEffectBase.ShownIconAnimation;
                this._newlyCreated = otherEffectBase.NewlyCreated;
                this._staticPermanent = otherEffectBase.IsStaticPermanent;
            }
        }
    }
}
