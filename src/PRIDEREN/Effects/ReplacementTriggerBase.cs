/*
 * Abstract base for the replacement trigger effects, holding an Instead list of ActionData and a
 * priority number set through SetPriority.
 */
using System.Collections.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.Effects
{
    public abstract class ReplacementTriggerBase : EffectBase
    {
        private List<ActionData> _instead;
        private int m_iPriority;

        public List<ActionData> Instead
        {
            get { return _instead; }
            set { _instead = value; }
        }

        public override void CopyEffect(IEffect other)
        {
            base.CopyEffect(other);

            ReplacementTriggerBase trigger = other as ReplacementTriggerBase;
            if (trigger != null)
            {
                // The list reference is shared with the other effect, not copied; the priority is
                // not carried over.
                _instead = trigger.Instead;
            }
        }

        public void SetPriority(int iPriority)
        {
            m_iPriority= iPriority;
        }

        public int GetPriority()
        {
            return m_iPriority;
        }
    }
}
