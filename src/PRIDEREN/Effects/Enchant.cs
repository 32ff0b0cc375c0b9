/*
 * Lets a card enchant creatures. EnchantCreatures records the targets, adds an Enchanted component
 * to each one pointing back at this card and its controller, and sets the flag. Start subscribes
 * OnDiscard to the card's discard event and OnDestroy unsubscribes it, so a discard clears the
 * list and flag.
 */
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIDEREN.Effects
{
    public class Enchant : EffectBase
    {
        private Card _card;
        private bool _enchanted = false;
        private List<Creature> _targetCreatures = new List<Creature>();

        public List<Creature> TargetCreatures
        {
            get { return this._targetCreatures; }
        }

        public bool Enchanted
        {
            get { return this._enchanted; }
        }

        // Use this for initialization
        void Start()
        {
            this._card = GetComponent<Card>();
            this._card.OnDiscard.AddListener(OnDiscard);
        }

        void OnDestroy()
        {
            this._card.OnDiscard.RemoveListener(OnDiscard);
        }

        public void EnchantCreatures(PlayerController controller, List<Creature> targets)
        {
            // Targets are appended, not replaced: earlier creatures stay, and a creature passed
            // twice gets a second Enchanted component.
            this._targetCreatures.AddRange(targets);
            for (int i = 0; i < targets.Count; ++i)
            {
                Enchanted enchanted = targets[i].gameObject.AddComponent<Enchanted>();
                enchanted.Controller = controller;
                enchanted.Source = GetComponent<Card>();
            }
            this._enchanted = true;
        }

        public void OnDiscard()
        {
            // Only the list and flag reset. Enchanted components already on targets stay.
            this._targetCreatures.Clear();
            this._enchanted = false;
        }
    }
}
