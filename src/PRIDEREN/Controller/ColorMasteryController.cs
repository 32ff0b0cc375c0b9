/*
 * Fills a color-mastery panel once, when the component starts. For each of the five mana colors
 * (red, blue, green, black, white) it reads three values from the shared user profile: a tier
 * ratio, a tier index and a ratio text. It passes them unchanged to that color's setters on the
 * view. Nothing here subscribes to later changes, so the panel shows the profile as it was at
 * Start.
 */
using UnityEngine;
using PRIDEREN.Model;
using PRIDEREN.Events;
using PRIDEREN.View;
using PRIDEREN.Data;

namespace PRIDEREN.Controller
{
    public class ColorMasteryController : MonoBehaviour
    {
        #region unity fields

        /// <summary>
        /// Must be assigned in the inspector, because Start makes fifteen calls on it with no null
        /// check.
        /// </summary>
        [SerializeField]
        private ColorMasteryView _colorMasteryView;

        #endregion

        #region monobehaviour
        /// <summary>
        /// Runs once before the first frame, and this class pushes no later profile changes to the
        /// view.
        /// </summary>
        private void Start()
        {
            #region red
            // All three reads for a color go through ApplicationContextProxy.UserProfile, so the
            // profile must be ready before this component's Start runs.
            var redColorMasteryRatio = ApplicationContextProxy.UserProfile.GetColorMasteryValueTierRatio(ManaColor.Red);
            var redColorMasteryTierIndex = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Red);
            var redColorMasteryValueRatioText = ApplicationContextProxy.UserProfile.GetColorMasteryValueTierRatioText(ManaColor.Red);
            // The view has separate setters for each color, so every color needs its own three
            // calls instead of one call that takes a ManaColor.
            _colorMasteryView.SetRedRatio(redColorMasteryRatio);
            _colorMasteryView.SetRedTierImage(redColorMasteryTierIndex);
            _colorMasteryView.SetRedRatioText(redColorMasteryValueRatioText);
            #endregion

            #region blue
            // Same pattern as red; adding a color would need three more profile reads and a
            // matching set of view methods.
            var blueColorMasteryRatio = ApplicationContextProxy.UserProfile.GetColorMasteryValueTierRatio(ManaColor.Blue);
            var blueColorMasteryTierIndex = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Blue);
            var blueColorMasteryValueRatioText = ApplicationContextProxy.UserProfile.GetColorMasteryValueTierRatioText(ManaColor.Blue);
            _colorMasteryView.SetBlueRatio(blueColorMasteryRatio);
            _colorMasteryView.SetBlueTierImage(blueColorMasteryTierIndex);
            _colorMasteryView.SetBlueRatioText(blueColorMasteryValueRatioText);
            #endregion

            #region green
            var greenColorMasteryRatio = ApplicationContextProxy.UserProfile.GetColorMasteryValueTierRatio(ManaColor.Green);
            var greenColorMasteryTierIndex = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Green);
            var greenColorMasteryValueRatioText = ApplicationContextProxy.UserProfile.GetColorMasteryValueTierRatioText(ManaColor.Green);
            _colorMasteryView.SetGreenRatio(greenColorMasteryRatio);
            _colorMasteryView.SetGreenTierImage(greenColorMasteryTierIndex);
            _colorMasteryView.SetGreenRatioText(greenColorMasteryValueRatioText);
            #endregion

            #region black
            var blackColorMasteryRatio = ApplicationContextProxy.UserProfile.GetColorMasteryValueTierRatio(ManaColor.Black);
            var blackColorMasteryTierIndex = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Black);
            var blackColorMasteryValueRatioText = ApplicationContextProxy.UserProfile.GetColorMasteryValueTierRatioText(ManaColor.Black);
            _colorMasteryView.SetBlackRatio(blackColorMasteryRatio);
            _colorMasteryView.SetBlackTierImage(blackColorMasteryTierIndex);
            _colorMasteryView.SetBlackRatioText(blackColorMasteryValueRatioText);
            #endregion

            #region white
            // White is handled last, but no block uses a value from another, so the order of the
            // five blocks does not matter.
            var whiteColorMasteryRatio = ApplicationContextProxy.UserProfile.GetColorMasteryValueTierRatio(ManaColor.White);
            var whiteColorMasteryTierIndex = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.White);
            var whiteColorMasteryValueRatioText = ApplicationContextProxy.UserProfile.GetColorMasteryValueTierRatioText(ManaColor.White);
            _colorMasteryView.SetWhiteRatio(whiteColorMasteryRatio);
            _colorMasteryView.SetWhiteTierImage(whiteColorMasteryTierIndex);
            _colorMasteryView.SetWhiteRatioText(whiteColorMasteryValueRatioText);
            #endregion
        }
        #endregion
    }
}
