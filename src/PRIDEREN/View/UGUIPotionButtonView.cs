/*
 * Keeps a potion-count label in step with the user profile, polling every frame and rewriting the
 * text only when the count changes.
 */
using PRIDEREN.Model;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUIPotionButtonView : MonoBehaviour
    {
        [SerializeField]
        private Text _potionText;

        /// <summary>
        /// Starts at -1 so the first Update writes the label, unless the profile count is itself
        /// -1.
        /// </summary>
        private int _potionCount = -1;

        private void Update()
        {
            if (_potionCount != ApplicationContextProxy.UserProfile.PotionsRemaining)
            {
                _potionCount = ApplicationContextProxy.UserProfile.PotionsRemaining;
                // A count of 5 shows as "x5".
                _potionText.text = string.Format("x{0}", _potionCount.ToString());
            }
        }
    }
}
