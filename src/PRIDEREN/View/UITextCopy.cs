/*
 * Copies the displayed string from a source object to a target object, where each side may carry
 * either a legacy Text or a TextMeshProUGUI component. OnValidate resolves both components on each
 * side into hidden serialized fields whenever inspector values change. Every OnEnable starts a
 * coroutine that waits for end of frame and then copies once. A legacy Text is preferred over
 * TextMeshProUGUI on both the reading and the writing side.
 */
namespace PRIDEREN.View
{
    using UnityEngine;
    using UnityEngine.UI;
    using System.Collections;
    using TMPro;

    public class UITextCopy : MonoBehaviour
    {
        [SerializeField]
        protected GameObject m_pSource = null;
        [SerializeField]
        protected GameObject m_pTarget = null;

        /// <summary>
        /// Filled only by OnValidate and serialized, so the resolved components are saved with the
        /// object instead of being looked up at runtime.
        /// </summary>
        [SerializeField, HideInInspector]
        protected Text m_pTextSource = null;
        [SerializeField, HideInInspector]
        protected Text m_pTextTarget = null;
        [SerializeField, HideInInspector]
        protected TextMeshProUGUI m_pTextMeshProUGUISource = null;
        [SerializeField, HideInInspector]
        protected TextMeshProUGUI m_pTextMeshProUGUITarget = null;

        protected void OnValidate()
        {
            // Cleared first so that reassigning or removing the source or target leaves no
            // component from the previously assigned object.
            m_pTextSource = null;
            m_pTextTarget = null;

            m_pTextMeshProUGUISource = null;
            m_pTextMeshProUGUITarget = null;

            if (m_pSource != null)
            {
                m_pTextSource = m_pSource.GetComponent<Text>();
                m_pTextMeshProUGUISource = m_pSource.GetComponent<TextMeshProUGUI>();
            }

            if (m_pTarget != null)
            {
                m_pTextTarget = m_pTarget.GetComponent<Text>();
                m_pTextMeshProUGUITarget = m_pTarget.GetComponent<TextMeshProUGUI>();
            }
        }

        protected void Reset()
        {
            // A freshly added or reset component defaults to writing into its own object.
            m_pTarget = this.gameObject;
        }

        protected void OnEnable()
        {
            this.StartCoroutine(this.CoroutineUpdateCopy());
        }

        protected IEnumerator CoroutineUpdateCopy()
        {
            // Waiting until the end of the frame lets text set on the source earlier in the same
            // frame be the value that is copied.
            yield return new WaitForEndOfFrame();
            this.UpdateCopy();
        }

        protected void UpdateCopy()
        {
            // If the target has both components, only the legacy Text is written.
            if (m_pTextTarget != null)
            {
                m_pTextTarget.text = this.GetSourceValue();
            }
            else if (m_pTextMeshProUGUITarget != null)
            {
                m_pTextMeshProUGUITarget.text = this.GetSourceValue();
            }
        }

        protected string GetSourceValue()
        {
            if (m_pTextSource != null)
            {
                return m_pTextSource.text;
            }

            if (m_pTextMeshProUGUISource != null)
            {
                return m_pTextMeshProUGUISource.text;
            }

            // Returned when no source is set or it has neither component, so the target is
            // cleared.
            return string.Empty;
        }
    }
}
