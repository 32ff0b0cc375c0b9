/*
 * Builds a row of toggles from one template toggle and ticks the first N of them to show progress.
 * SetTotal rebuilds the row and must run before SetCompletedCount, which only touches clones that
 * already exist. The template is hidden in Awake and stays as the source for clones, which are
 * placed under the same parent.
 */
using Solmevio.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class CompletionProgressView : AutoReferenceMonoBehaviour
    {
        // Serialized Fields

        [SerializeField]
        private Toggle m_pItemView;

        // Private Fields

        private readonly List<Toggle> m_lItemViews = new List<Toggle>();

        // Unity Lifecycle
        protected void Awake()
        {
            if (m_pItemView != null)
            {
                // Only the clones should be visible; the hidden template stays in the hierarchy so
                // it can be cloned.
                m_pItemView.gameObject.SetActive(false);
            }
        }

		// Public Methods

		public void SetTotal(int iTotal)
        {
            if (m_pItemView != null)
            {
                // Clones from an earlier call are destroyed before rebuilding. An iTotal of zero
                // or less leaves the row empty.
                foreach (var pItem in m_lItemViews)
                {
                    Destroy(pItem.gameObject);
                }
                m_lItemViews.Clear();

                Transform pParent = m_pItemView.transform.parent;

                for (int i = 0; i < iTotal; i++)
                {
                    Toggle pNew = Object.Instantiate(m_pItemView);
                    // Passing false keeps the prefab's local layout values instead of keeping its
                    // world position.
                    pNew.transform.SetParent(pParent, false);
                    pNew.gameObject.SetActive(true);
                    m_lItemViews.Add(pNew);
                }
            }
        }

        public void SetCompletedCount(int iCompleted)
        {
            for (int i = 0; i < m_lItemViews.Count; i++)
            {
                // For example, iCompleted 2 with four items turns indexes 0 and 1 on and 2 and 3
                // off. Zero or a negative count turns all of them off.
                bool bIsOn = (i + 1) <= iCompleted;
                m_lItemViews[i].isOn = bIsOn;
            }
        }
    }
}
