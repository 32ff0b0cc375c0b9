/*
 * Registers every enabled back button in a static list so other code can press the button that
 * belongs to a given root transform. Buttons add themselves on enable and remove themselves on
 * disable, so only active ones can be found. ExecuteButtonBack looks up the button for a root,
 * clicks it only when it is interactable, and reports whether it did.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.Controller
{
    [RequireComponent(typeof(Button))]
    public class BackInputButton : MonoBehaviour
    {
        /// <summary>
        /// Shared by all instances. Entries are kept in enable order, and lookups scan from the
        /// end.
        /// </summary>
        private static List<BackInputButton> m_lButtons = new List<BackInputButton>();

        [SerializeField]
        private Button m_pButton;

        public static BackInputButton GetButtonForRoot(Transform tParentRoot)
        {
            BackInputButton pBackButton = null;
            // Scanning from the end returns the most recently enabled button when several share
            // the root.
            for (int i = m_lButtons.Count - 1; i >= 0; i--)
            {
                Transform tParent = m_lButtons[i].transform.root;
                if (tParent == tParentRoot)
                {
                    pBackButton = m_lButtons[i];
                    break;
                }
            }
            return pBackButton;
        }

        public static bool ExecuteButtonBack(Transform tParentRoot)
        {
            bool bDone = false;

            BackInputButton pBackInputButton = GetButtonForRoot(tParentRoot);
            if (pBackInputButton != null)
            {
                // A button that is found but not interactable counts as not handled, which lets
                // callers fall back.
                if (pBackInputButton.GetButton() != null && pBackInputButton.GetButton().IsInteractable())
                {
                    pBackInputButton.GetButton().onClick.Invoke();

                    bDone = true;
                }
            }
            else
            {
                // Logged only when no button is registered for that root; the root's name is read
                // here, so callers pass a non-null root.
                Debug.Log("Not found Backbutton Link for parent = " + tParentRoot.name, tParentRoot);
            }

            return bDone;
        }

        protected void Reset()
        {
            m_pButton = GetComponent<Button>();
        }

        protected void OnEnable()
        {
            m_lButtons.Add(this);
        }

        protected void OnDisable()
        {
            m_lButtons.Remove(this);
        }

        public Button GetButton()
        {
            if (m_pButton == null)
            {
                // Retries the component lookup on demand when the serialized reference was never
                // set.
                Reset();

                if (m_pButton == null)
                {
                    Debug.LogWarning("Button still not found! Can't process back for: " + name);
                }
            }

            return m_pButton;
        }
    }
}
