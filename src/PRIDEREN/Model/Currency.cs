/*
 * Wraps a CurrencyInfo record so its five balances (Soft, Hard, Elite, Basic, Premium) can be read
 * as properties or by CurrencyType through GetCurrency. OnInfoUpdated fires when UpdateInfo
 * replaces the record and when Soft is assigned, but not when the other four balances are set.
 * Clone copies the current values into a separate CurrencyInfo.
 */
using PRIDEREN.Data;
using System;

namespace PRIDEREN.Model
{
    public class Currency
    {
        /// <summary>
        /// Supplied through the constructor and replaced wholesale by UpdateInfo; every property
        /// reads and writes through it.
        /// </summary>
        private CurrencyInfo _info;

        public Currency(CurrencyInfo info)
        {
            // No handler can be attached yet, so constructing never raises OnInfoUpdated.
            UpdateInfo(info);
        }

        public event Action OnInfoUpdated;

        public int Soft
        {
            get
            {
                return _info.Soft;
            }
            set
            {
                _info.Soft = value;
                // Of the five setters, only this one raises the event.
                if (OnInfoUpdated != null)
                    OnInfoUpdated();
            }
        }

        public int Hard
        {
            get
            {
                return _info.Hard;
            }
            set
            {
                _info.Hard = value;
            }
        }

        public int Elite
        {
            get
            {
                return _info.Elite;
            }
            set
            {
                _info.Elite = value;
            }
        }

        public int Basic
        {
            get
            {
                return _info.Basic;
            }
            set
            {
                _info.Basic = value;
            }
        }

        public int Premium
        {
            get
            {
                return _info.Premium;
            }
            set
            {
                _info.Premium = value;
            }
        }

        public int GetCurrency(CurrencyType currency)
        {
            switch (currency)
            {
                case CurrencyType.Soft:
                    return this.Soft;
                case CurrencyType.Hard:
                    return this.Hard;
                case CurrencyType.Elite:
                    return this.Elite;
                case CurrencyType.Basic:
                    return this.Basic;
                case CurrencyType.Premium:
                    return this.Premium;
                default:
                    // Reached for any CurrencyType value without a case above.
                    throw new NotImplementedException("No currency implementation of " + currency.ToString());
            }            
        }

        public void UpdateInfo(CurrencyInfo info)
        {
            _info = info;
            if (OnInfoUpdated != null)
                OnInfoUpdated();
        }

        /// <summary>
        /// Builds a new CurrencyInfo from the property values, so changing the result leaves _info
        /// untouched.
        /// </summary>
        public CurrencyInfo Clone()
        {
            var result = new CurrencyInfo
            {
                Basic = Basic,
                Elite = Elite,
                Hard = Hard,
                Premium = Premium,
                Soft = Soft
            };

            return result;
        }
    }
}
