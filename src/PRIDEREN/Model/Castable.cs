/*
 * Decides whether a card may be cast now, using the Card and Mana components found on the same
 * object in Awake. IsReadyToCast checks the land allowance and mana, with Constants.kUseManaPool
 * choosing between the controller's mana pool and the card's own accumulated mana. IsCastable adds
 * the main-phase rule, and IsAutoCastable adds the auto-cast flag and rejects lands.
 */
using UnityEngine;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    public class Castable : Lorrorio.Core.CoreMonoBehaviour
    {
        Card _card;
        Mana _mana;
        bool _autoCast;
        bool _hasValidTarget;

        public bool IsReadyToCast
        {
            get {
                if (_card.IsLand && _card.Controller.Player.LandsRemaining <= 0)
                    return false;
                if (Constants.kUseManaPool && !_card.Controller.ManaController.CanAfford(_mana.Cost))
                    return false;
                // With no Mana component this check is skipped and the card counts as paid for.
                if (!Constants.kUseManaPool && null != _mana && !_mana.IsConvertedCastingCostFull())
                    return false;
                return true;
            }
        }

        public bool IsCastable
        {
            get {
                if (!IsReadyToCast)
                    return false;
                if (_card.Controller.Player.Phase != Phase.Main)
                    return false;
                return true;
            }
        }

        public bool IsAutoCastable
        {
            get {
                if (!_autoCast)
                    return false;
                if (!IsReadyToCast)
                    return false;
                // Lands are never auto-cast, even when the flag is on and the card is ready.
                if (_card.IsLand)
                    return false;
                return true;
            }
        }

        public bool AutoCastEnabled
        {
            get {
                return this._autoCast;
            }
            set {
                this._autoCast = value;
            }
        }

        public int GetManaAmount(ManaColor color)
        {
            return Mana.GetManaAmount(_mana.Accumulated, color);
        }

        public bool HasValidTarget
        {
            get { return _hasValidTarget; }
            set { _hasValidTarget = value; }
        }

        void Awake()
        {
            _card = GetComponent<Card>();
            _mana = GetComponent<Mana>();
            // Auto-casting starts enabled for every card.
            _autoCast = true;            
        }

    }
}
