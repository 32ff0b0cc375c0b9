/*
 * Shows or hides its own GameObject for the current card layout. A serialized per-TextureSizeType
 * visibility list is checked first, then a serialized vanguard filter where 1 keeps the object
 * only for vanguard cards, -1 only for non-vanguard cards, and any other value applies no filter.
 */
using UnityEngine;
using System.Collections.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.View
{
    public class CardViewLayoutVisibility : MonoBehaviour
    {
        [SerializeField][HideInInspector] protected List<bool> m_lStatesVisibility;
        [SerializeField][HideInInspector] protected int m_iVanguard;

        /// <summary>
        /// Maps 1 to true, -1 to false and every other value to null, meaning no filter.
        /// </summary>
        protected bool? GetBoolFromInt(int iValue)
        {
            bool? oReturnValue = null;

            if (iValue == 1)
            {
                oReturnValue = true;
            }
            else if(iValue == -1)
            {
                oReturnValue = false;
            }

            return oReturnValue;
        }

        public void SetLayout(TextureSizeType eType, bool bVanguard)
        {
            // An empty list skips the layout check. An enum value outside the list falls back to
            // entry 0. The vanguard filter runs afterwards and overrides the layout result when it
            // is set.
            if (m_lStatesVisibility.Count > 0)
            {
                int iTextureSizeType = (int)eType;
                //if our texture size doesnt have a correct setup, we set to the default setting
                if (iTextureSizeType < 0 || iTextureSizeType >= m_lStatesVisibility.Count)
                {
                    iTextureSizeType = 0;
                }

                var bLayout = m_lStatesVisibility[iTextureSizeType];

                gameObject.SetActive(bLayout);
            }

            bool? m_oVanguard = GetBoolFromInt(m_iVanguard);
            if (m_oVanguard != null)
            {
                gameObject.SetActive(bVanguard == m_oVanguard);
            }
        }
    }
}
