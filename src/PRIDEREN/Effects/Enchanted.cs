/*
 * Marker component that Enchant adds to each enchanted creature. It holds the player controller
 * passed to EnchantCreatures and the enchanting card as Source.
 */
using PRIDEREN.Controller;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class Enchanted : MonoBehaviour
    {
        private PlayerController _controller;
        private Card _source;

        public PlayerController Controller
        {
            get
            {
                return this._controller;
            }
            set
            {
                this._controller = value;
            }
        }

        public Card Source
        {
            get
            {
                return this._source;
            }
            // Enchant sets this to the Card component on its own object.
            set
            {
                this._source = value;
            }
        }
    }
}
