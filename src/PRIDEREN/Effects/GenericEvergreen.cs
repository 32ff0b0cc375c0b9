/*
 * Evergreen component of type Generic that also holds a Prefix string, which is null until
 * something assigns it.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Effects
{
    public class GenericEvergreen : EvergreenBase
    {
        private string _prefix;

        private void Awake()
        {
            SetEvergreenType(EvergreenType.Generic);
        }

        public string Prefix
        {
            get { return this._prefix; }
            set { this._prefix = value; }
        }
    }
}
