/*
 * Evergreen transform for split cards: Awake sets type SplitCard, and a flag, false until
 * SetBackSide changes it, is read back by IsBackSide.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;

namespace PRIDEREN.Effects
{
    public class SplitCard : EvergreenTransform
    {
        private bool m_bIsBackSide;

        public bool IsBackSide()
        {
            return m_bIsBackSide;
        }

        public void SetBackSide(bool bBack)
        {
            m_bIsBackSide= bBack;
        }

        private void Awake()
        {
            SetEvergreenType(EvergreenType.SplitCard);
        }
    }

}
