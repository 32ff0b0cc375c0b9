/*
 * One selectable saga index entry: a title label and a button whose click handler and selection
 * tint are set by the caller.
 */
using UnityEngine;
using UnityEngine.UI;
using Solmevio.Utils;
using TMPro;
namespace PRIDEREN.View
{
    public class SagaIndexView : AutoReferenceMonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_textSagaIndexTitle;
        [SerializeField]
        [IgnoreAutoReference]
        private Button m_buttonChange;
        public void SetTitle(string sText)
        {
            if(m_textSagaIndexTitle != null)
            {
                m_textSagaIndexTitle.text = sText;
            }
        }
        public void SetClickListener(UnityEngine.Events.UnityAction pListener)
        {
            if (m_buttonChange != null)
            {
                // All earlier listeners are removed, so the button only ever calls the most recent
                // handler.
                m_buttonChange.onClick.RemoveAllListeners();
                m_buttonChange.onClick.AddListener(pListener);
            }
        }

        /// <summary>
        /// Tints the button's image white when selected and gray otherwise. Nothing changes if the
        /// button or its image is missing.
        /// </summary>
        public virtual void SetSelected(bool bSelected)
        {
            if (m_buttonChange != null)
            {
                Image image = m_buttonChange.image;
                if (image != null)
                {
                    Color color;
                    if (bSelected)
                    {
                        color = Color.white;
                    }
                    else
                    {
                        color = Color.gray;
                    }
                    image.color = color;
                }
            }
        }
    }
}
