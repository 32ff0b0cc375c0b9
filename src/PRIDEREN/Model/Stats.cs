/*
 * Holds a card's changing combat numbers on top of its StatsData: counters, the support shield,
 * temporary shields indexed by ShieldType, a saga chapter, ability charges, and the power and
 * toughness recorded on exile or destruction. Power and toughness are computed on every read from
 * the base data plus the Reinforced and StatsModifier components on the same GameObject and the
 * counter list, so nothing is cached. CurrentToughness adds three temporary shield slots, while
 * MaxToughness ignores them and counts every StatsModifier. Awake caches the Card that
 * RecordCurrentValues relies on. Counter is an immutable power and toughness pair stored in that
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using PRIDEREN.Data;
using Lorrorio.Core;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using Opencoding.Console;

namespace PRIDEREN.Model
{
    [System.Serializable]
    public class Counter
    {
        private int _power;
        private int _toughness;

        public Counter(int power, int toughness)
        {
            _power = power;
            _toughness = toughness;
        }

        public int Power
        {
            get { return _power; }
        }

        public int Toughness
        {
            get { return _toughness; }
        }
    }

    public class Stats : DataModelBase<StatsData>
    {
        private Card _card;
        /// <summary>
        /// Each entry adds its own power and toughness. The Counters property returns the number of
        /// entries, not a sum of their values.
        /// </summary>
        private List<Counter> _counters = new List<Counter>();

        // Support Shield
        private int _supportShield; 

        // Temporary Shield depending on the type used (this is the maximum of every Shield activated and to subtract as we get damages taken)
        private int[] _temporaryModifierShields = new int[System.Enum.GetNames(typeof(ShieldType)).Length];

        // Saga Last Chapter that was read  
        private int m_iCurrentChapter;

        // Ability charges for abilities with limited uses. 
        private int m_iAbilityCharges;

        // Keeps track of the last known state before exiling or destroying, used for gloomwake
        private int m_iRecordedPower;
        private int m_iRecordedToughness;

        public Card Card
        {
            get { return _card; }
        }

        public int Counters
        {
            get { return _counters.Count; }
        }

        /// <summary>
        /// Sums base power, base power times each Reinforced count (skipped when
        /// PreventReinforcedStats is present), every StatsModifier power and every counter, then
        /// floors the total at 0. For example, base 2, one Reinforced with count 1, a -6 modifier
        /// and a +1 counter give 2+2-6+1 = -1, which is returned as 0.
        /// </summary>
        public int CurrentPower
        {
            get
            {
                int sum = this.Data.Power;

                // Gridlocked creatures are inherently unable to get the reinforced bonus.
                if (GetComponent<PreventReinforcedStats>() == null)
                {
                    var reinforceds = GetComponents<PRIDEREN.Effects.Reinforced>();
                    for (int i = 0; i < reinforceds.Length; i++)
                    {
                        sum += this.Data.Power * reinforceds[i].ReinforceCount;
                    }
                }

                var statsModifiers = GetComponents<PRIDEREN.Effects.StatsModifier>();

                for (int i = 0; i < statsModifiers.Length; i++)
                {
                    sum += statsModifiers[i].Power;
                }

                for (int i = 0; i < _counters.Count; i++)
                {
                    sum += _counters[i].Power;
                }

                sum = Mathf.Max(sum, 0);
                return sum;
            }
        }

        public int BasePower
        {
            get { return this.Data.Power; }
        }

        public int BaseToughness
        {
            get { return this.Data.Toughness; }
        }

        /// <summary>
        /// Returns only the bonus: base toughness times each Reinforced count. For example, base 3
        /// with counts 1 and 2 gives 9.
        /// </summary>
        public int ReinforcedToughness
        {
            get
            {
                // Gridlocked creatures are inherently unable to get the reinforced bonus.
                if (GetComponent<PreventReinforcedStats>() != null)
                {
                    return 0;
                }

                int sum = 0;
                var reinforceds = GetComponents<PRIDEREN.Effects.Reinforced>();
                for (int i = 0; i < reinforceds.Length; i++)
                {
                    sum += this.Data.Toughness * reinforceds[i].ReinforceCount;
                }
                return sum;
            }
        }

        public int CounterPower
        {
            get
            {
                int power = 0;
                for (int i = 0; i < _counters.Count; i++)
                {
                    power += _counters[i].Power;
                }
                return power; 
            }
        }

        public int CounterToughness
        {
            get
            {
                int toughness = 0; 
                for (int i = 0; i < _counters.Count; i++)
                {
                    toughness += _counters[i].Toughness;
                }
                return toughness; 
            }
        }

        /// <summary>
        /// Counts only Permanent modifiers that are not IsStaticPermanent. In CurrentToughness,
        /// positive temporary and static-permanent modifier toughness is therefore left out, and
        /// only the shield slots add on top.
        /// </summary>
        public int PermanentToughnessModifier
        {
            get
            {
                int sum = 0;

                var statsModifiers = GetComponents<PRIDEREN.Effects.StatsModifier>();
                for (int i = 0; i < statsModifiers.Length; i++)
                {
                    if (statsModifiers[i].DurationType == DurationType.Permanent && !statsModifiers[i].IsStaticPermanent)
                    {
                        sum += statsModifiers[i].Toughness;
                    }
                }

                return sum;
            }
        }

        public int TotalToughnessModifier
        {
            get
            {
                int sum = 0;

                var statsModifiers = GetComponents<PRIDEREN.Effects.StatsModifier>();
                for (int i = 0; i < statsModifiers.Length; i++)
                {
                    sum += statsModifiers[i].Toughness;
                }

                return sum;
            }
        }

        public int TemporaryNegativeToughnessModifier
        {
            get
            {
                int sum = 0;

                var statsModifiers = GetComponents<PRIDEREN.Effects.StatsModifier>();
                for (int i = 0; i < statsModifiers.Length; i++)
                {
                    if (statsModifiers[i].DurationType != DurationType.Permanent && statsModifiers[i].Toughness < 0)
                    {
                        sum += statsModifiers[i].Toughness;
                    }
                }

                return sum;
            }
        }

		/// <summary>
		/// Counts every StatsModifier's toughness and no shields, so it can differ from
		/// CurrentToughness. For example, with base 4, a +2 temporary modifier and the
		/// UntilEndOfTurn slot at 1, MaxToughness is 6 while CurrentToughness is 5.
		/// </summary>
		public int MaxToughness
		{
            get
			{
				return BaseToughness + ReinforcedToughness + CounterToughness + TotalToughnessModifier;
			}
		}

		/// <summary>
		/// Only the three shield slots named here are added. The sum is not clamped and can go
		/// negative.
		/// </summary>
		public int CurrentToughness
		{
            get
            {
                int toughness = BaseToughness + ReinforcedToughness + CounterToughness + PermanentToughnessModifier + TemporaryNegativeToughnessModifier;
                toughness += this.GetTemporaryModifierShield(ShieldType.UntilEndOfTurn);
                toughness += this.GetTemporaryModifierShield(ShieldType.UntilBeginningOfNextTurn);
                toughness += this.GetTemporaryModifierShield(ShieldType.StaticPermanent);

                return toughness;
            }
		}

        #region Support Shield
        public int SupportShield
        {
            get { return _supportShield;  }
        }

        public bool HasSupportShield
        {
            get { return _supportShield > 0; }
        }
        #endregion

        #region Gloomwake
        public int GetRecordedPower()
        {
            return m_iRecordedPower;
        }

        public int GetRecordedToughness()
        {
            return m_iRecordedToughness;
        }
        #endregion

        #region Saga
        public int GetCurrentChapter()
        {
            return m_iCurrentChapter;
        }

        /// <summary>
        /// With bRestartOnMaxChapter the chapter wraps past kMaxSagaChapter; otherwise it clamps at
        /// that maximum. A result of 0 becomes 1. For example, if the maximum were 3, chapter 3
        /// plus 1 with wrapping gives 4 % 4 = 0, which becomes 1.
        /// </summary>
        public int AddCurrentChapter( int iChapterCount, bool bRestartOnMaxChapter = false )
        {
            int iMax = Constants.kMaxSagaChapter;
            int iCurrentChapter = 0;

            if ( bRestartOnMaxChapter )
            {
                iCurrentChapter = ( m_iCurrentChapter + iChapterCount ) % ( iMax + 1 );
            }
            else
            {
                iCurrentChapter = Mathf.Min( m_iCurrentChapter + iChapterCount, iMax );
            }

            if ( iCurrentChapter == 0 )
            {
                iCurrentChapter = 1;
            }

            m_iCurrentChapter = iCurrentChapter;

            return iCurrentChapter;
        }
        #endregion

        #region AbilityCharges
        public int GetAbilityCharges()
        {
            return m_iAbilityCharges;
        }

        public void AddAbilityCharge( int iAmount = 1 )
        {
            m_iAbilityCharges += iAmount;
        }

        public void RemoveAbilityCharge( int iAmount = 1 )
        {
            // Clamped at 0, so removing more charges than are held leaves 0.
            m_iAbilityCharges = Mathf.Max( 0, m_iAbilityCharges - iAmount );
        }
        #endregion

        void Awake()
        {
            _card = GetComponent<Card>();
        }

        /// <summary>
        /// Adds count separate counters, each +1/+1 by default. A count of 0 or less adds none.
        /// </summary>
        public void AddCounters(int count, int power = 1, int toughness = 1)
        {
            for (int i = 0; i < count; i++)
            {
                _counters.Add(new Counter(power, toughness));
            }
        }

        public void RemoveAllCounters()
        {
            _counters.Clear();
        }

        public void ResetSagaChapter()
        {
            m_iCurrentChapter = 0;
        }

        #region Generic Stats

        /// <summary>
        /// A Data.Shield of 0 or less counts as 1.
        /// </summary>
        public void ResetSupportShield()
        {
            _supportShield = (this.Data.Shield > 0) ? this.Data.Shield : 1;
        }

        /// <summary>
        /// Each reinforce adds one Data.Shield step, or 1 when Data.Shield is not positive.
        /// </summary>
        public void ReinforceShield()
        {
            _supportShield += (this.Data.Shield > 0) ? this.Data.Shield : 1;
        }

        /// <summary>
        /// Removes Data.Shield for each lost reinforce, but removes just 1 when Data.Shield is not
        /// positive, and never goes below 1. For example, with shield step 2 and current 6, losing
        /// two gives 2, and losing three gives 0, which is kept at 1.
        /// </summary>
        public void LoseReinforceShield( int iReinforces = 1 )
        {
            iReinforces = Mathf.Max( 0, iReinforces );

            int iFinalShieldValue = _supportShield - ( ( this.Data.Shield > 0 ) ? this.Data.Shield * iReinforces : 1 );
            _supportShield = Mathf.Max( 1, iFinalShieldValue );
        }

        /// <summary>
        /// Negative amounts are refused with a warning, and there is no upper limit.
        /// </summary>
        public void AddSupportShield(int amount)
        {
            if (amount < 0)
            {
                Debug.LogWarning("[Support] AddShield called with a negative value");
                return;
            }

            _supportShield += amount;
        }

        /// <summary>
        /// Floors at 0, unlike LoseReinforceShield, which keeps at least 1.
        /// </summary>
        public void SubtractSupportShield(int amount)
        {
            if (amount < 0)
            {
                Debug.LogWarning("[Support] SubtractShield called with a negative value");
                return;
            }

            _supportShield -= amount;

            if (_supportShield < 0)
            {
                _supportShield = 0;
            }
        }

        /// <summary>
        /// The ShieldType value cast to int indexes an array with one slot per enum name, so it
        /// must be below that count or the access throws.
        /// </summary>
        public int GetTemporaryModifierShield( ShieldType type )
        {
            return _temporaryModifierShields[(int)type];
        }

        public void AddTemporaryModifierShield( ShieldType type, int value )
        {
            if (value < 0)
            {
                return; 
            }

            _temporaryModifierShields[(int)type] += value;
        }


        /// <summary>
        /// Negative values are ignored. The slot is floored at 0 unless bStaticPermanent is set,
        /// which lets it go negative, and CurrentToughness then subtracts that from the total for
        /// the three slots it sums.
        /// </summary>
        public void SubtractTemporaryModifierShield( ShieldType type, int value, bool bStaticPermanent=false )
        {
            if (value < 0 )
            {
                return;
            }

            _temporaryModifierShields[(int)type] -= value;
            if (!bStaticPermanent && _temporaryModifierShields[(int)type] < 0 )
            {
                _temporaryModifierShields[(int)type] = 0;
            }
        }

        public void ResetTemporaryModifierShield( ShieldType type )
        {
            _temporaryModifierShields[(int)type] = 0;
        }

        /// <summary>
        /// Zeroes each modifier's values without removing the components, then clears the three
        /// shield slots that CurrentToughness reads.
        /// </summary>
        public void ResetModifierStats()
        {
            var modifiers = GetComponents< PRIDEREN.Effects.StatsModifier >();
            for (int i = 0; i < modifiers.Length; i++)
            {
                modifiers[i].Power  = 0;
                modifiers[i].Toughness = 0;
            }

            this.ResetTemporaryModifierShield(ShieldType.StaticPermanent);
            this.ResetTemporaryModifierShield(ShieldType.UntilBeginningOfNextTurn);
            this.ResetTemporaryModifierShield(ShieldType.UntilEndOfTurn);
        }

        /// <summary>
        /// The slot absorbs as much damage as it holds and changes damage.FinalAmount in place.
        /// With shield 3 and damage 5, the damage becomes 2 and the shield 0. With shield 5 and
        /// damage 3, the shield becomes 2 and the damage 0.
        /// </summary>
        public void ConsumeTemporaryModifierShield( ShieldType type, DamageInstance damage )
        {
            if (_temporaryModifierShields[(int)type] >= damage.FinalAmount ) 
            {
                _temporaryModifierShields[(int)type] -= damage.FinalAmount;
                damage.FinalAmount = 0;
            }
            else
            {
                damage.FinalAmount -= _temporaryModifierShields[(int)type];
                _temporaryModifierShields[(int)type] = 0;
            }
        }

        #endregion

        #region RecordedValues
        public void OnExiled()
        {
            this.RecordCurrentValues();
        }

        public void OnDestroyed()
        {
            this.RecordCurrentValues();
        }

        /// <summary>
        /// Creatures record the Creature component's CurrentToughness instead of this component's.
        /// This needs Awake to have set Card first.
        /// </summary>
        protected void RecordCurrentValues()
        {
            m_iRecordedPower = this.CurrentPower;

            if (this.Card.IsCreature)
            {
                var creature = this.Card.GetComponent<Creature>();
                m_iRecordedToughness = creature.CurrentToughness;
            }
            else
            {
                m_iRecordedToughness = this.CurrentToughness;
            }
        }
        #endregion
    }
}
