/*
 * Base for effects that carry a list of additional actions and a filter, both exposed as plain get
 * and set properties. CopyEffect copies the base effect state first and then takes the list and
 * filter from another AdditionalTriggerBase.
 */
using PRIDEREN.Data;
using UnityEngine;
using System.Collections.Generic;

namespace PRIDEREN.Effects
{
    public abstract class AdditionalTriggerBase : EffectBase
    {
        private List<ActionData> _additionalActions;
        private FilterData _filter;

        public List<ActionData> AdditionalActions
        {
            get
            {
                return _additionalActions;
            }
            set
            {
                _additionalActions = value;
            }
        }

        public FilterData Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                _filter = value;
            }
        }

        public override void CopyEffect(IEffect other)
        {
            base.CopyEffect(other);

            AdditionalTriggerBase otherAdditionalTriggerBase = other as AdditionalTriggerBase;

            if (otherAdditionalTriggerBase != null)
            {
                // The list reference is shared rather than cloned, so both effects see the same
                // ActionData list. If the source effect is not an AdditionalTriggerBase, this
                // effect keeps its own values.
                _additionalActions = otherAdditionalTriggerBase.AdditionalActions;
                _filter = otherAdditionalTriggerBase.Filter;
            }
        }
    }
}
