/*
 * Component for a support card, living beside Card and Stats, which Awake caches. It tracks an
 * active flag and a countdown whose starting value is the base Toughness from the stats data. A
 * positive base Toughness means the support has a countdown, which completes once it has been
 * subtracted down to zero. GetVariableValue serves ISortableTarget sorting with the shield value
 * or the converted mana cost.
 */
using UnityEngine;
using PRIDEREN.Data;
using Lorrorio.Core;
using PRIDEREN.Selectors;

namespace PRIDEREN.Model
{
    [RequireComponent(typeof(Card))]
    public class Support : CoreMonoBehaviour, ISortableTarget
    {
		private bool _active;

        private Card _card;
        private Stats _stats;

		private int _countdown;

        public Card Card
        {
            get { return _card; }
        }

		public bool IsActive
		{
			get { return _active; }
		}

		public Stats Stats
		{
			get { return _stats; }
		}

		public int Countdown
		{
			get { return _countdown; }
		}

		/// <summary>
		/// Zero and negative base Toughness both mean there is no countdown.
		/// </summary>
		public bool HasCountdown
		{
			get
			{
				if (_stats.Data.Toughness == 0)
				{
					return false;
				}
				else
				{
					return _stats.Data.Toughness > 0;
				}
			}
		}

		public bool IsCountdownComplete
		{
			get
			{
				return (HasCountdown && _countdown <= 0);
			}
		}

        public bool IsToken
        {
            get
            {
                return GetComponent<PRIDEREN.Effects.Token>() != null;
            }
        }
        
        public bool IsTreasure
        {
            get
            {
                if(_card != null && _card.SubTypes != null)
                {
                    return _card.SubTypes.Contains(CardSubType.Treasure);
                }
                else
                {
                    return false;
                }
            }
        }
        

		private void Awake()
		{
			_card = GetComponent<Card>();
			_stats = GetComponent<Stats>();
		}

		public void SetActive(bool active)
		{
			_active = active;
		}

		/// <summary>
		/// A zero base Toughness leaves the countdown unchanged, while any other value is copied as
		/// it is.
		/// </summary>
		public void ResetCountdown()
		{
			if (_stats.Data.Toughness != 0)
			{
				_countdown = _stats.Data.Toughness;
			}
		}

		/// <summary>
		/// Negative amounts are rejected with a warning, and the result is clamped at zero. For
		/// example, 2 minus 5 gives 0.
		/// </summary>
		public void SubtractCountdown(int amount)
		{
			if (amount < 0)
			{
				Debug.LogWarning("[Ability] SubtractCountdown called with a negative value");
				return;
			}
			
			_countdown -= amount;

			if (_countdown < 0)
			{
				_countdown = 0;
			}				
		}

        public int GetVariableValue( VariableCountType eVariableCountType, bool bUseBaseStats )
        {
            switch ( eVariableCountType )
            {
                case VariableCountType.Shield:
                    {
                        return this.Stats.SupportShield;
                    }

                // Gives the live cost unless bUseBaseStats asks for the data's base cost. Without
                // a Mana component, the case breaks out and the method returns 0.
                case VariableCountType.ConvertedCost:
                    {
                        Mana sMana = GetComponent<Mana>();
                        if ( sMana != null) 
                        {
                            if ( !bUseBaseStats )
                            {
                                return sMana.ConvertedCastingCost;
                            }
                            return sMana.Data.GetConvertedCastingCost();                            
                        }
                    }
                    break;

                // Any other sort type logs a warning and yields 0.
                default:
                    {
                        Debug.LogWarning("Support does not support sort by: " + (eVariableCountType));
                        break;
                    }
            }

            return 0;
        }
		
	}
}
