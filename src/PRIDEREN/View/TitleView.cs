/*
 * Shows one selectable title entry in a list and reports clicks on it. The static
 * RequestTextForTitleView binds a CustomizationItem to a view and fills its text from the item's
 * localized title key. SetLockState and SetVIPState then recolor the text and toggle the lock and
 * VIP images. SelectTitle raises onOpenTitle with the view itself, so one listener can serve many
 * entries.
 */
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Model;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PRIDEREN.View {
    public class TitleView : MonoBehaviour {
        // Event Handlers
        public OpenTitleEvent           onOpenTitle= new OpenTitleEvent();

        // UI
        [Header( "UI" )]
        [SerializeField]
        private TextMeshProUGUI         m_pTitleText;
        [SerializeField]
        private Image                   m_pLockImage;
        [SerializeField]
        private Image                   m_pHighlightImage;

        [SerializeField]
        private Color                   m_cLockedColor;
        [SerializeField]
        private Color                   m_cUnlockedColor;

        // VIP
        [Header( "VIP" )]
        [SerializeField]
        private Color                   m_cVIPColorUnlocked;
        [SerializeField]
        private Color                   m_cVIPColorlocked;
        [SerializeField]
        private Color                   m_cVIPColorImagelocked;
        [SerializeField]
        private Image                   m_pVIPImage;

        // Members
        public CustomizationItem CustomizationItem { get; private set; }

        /// <summary>
        /// The branches write only the VIP image and, for VIP items, the title text. A non-VIP call
        /// just hides the VIP image and leaves the text color from SetLockState as it was.
        /// </summary>
        public void SetVIPState(bool bIsVip, bool bLocked)
        {
            if (bIsVip && !bLocked)
            {
                m_pTitleText.color = m_cVIPColorUnlocked;
                // bIsVip is true in this branch, so this shows the VIP image.
                m_pVIPImage.enabled = bIsVip;
                m_pVIPImage.color = m_cUnlockedColor;
            }
            else if (bIsVip && bLocked)
            {
                m_pTitleText.color = m_cVIPColorlocked;
                m_pVIPImage.enabled = bIsVip;
                m_pVIPImage.color = m_cVIPColorImagelocked;
            }
            else
            {
                m_pVIPImage.enabled = bIsVip;
            }

        }

        /// <summary>
        /// The lock image stays tinted with the same color as the text, and it is shown only while
        /// locked.
        /// </summary>
        public void SetLockState( bool bLocked ) {
            if( bLocked ) {
                m_pTitleText.color = m_cLockedColor;
                m_pLockImage.color = m_cLockedColor;
            }
            else {
                m_pTitleText.color = m_cUnlockedColor;
                m_pLockImage.color = m_cUnlockedColor;
            }

            m_pLockImage.enabled = bLocked;
        }

        public bool Locked {
            // isActiveAndEnabled also requires the view's GameObject to be active, so an inactive
            // view reports false even after SetLockState(true).
            get { return m_pLockImage.isActiveAndEnabled; }
        }
        // Button Event
        public void SelectTitle() {

            if( onOpenTitle != null ) {
                // Passes the view itself, so a listener can read its CustomizationItem and lock
                // state.
                onOpenTitle.Invoke( this );
            }
        }

        public void SetHighlightActive( bool bActive ) {
            m_pHighlightImage.gameObject.SetActive( bActive );
        }

        public bool IsHighlighted() {
            return m_pHighlightImage.gameObject.activeSelf;
        }

        // Statics
        public static void RequestTextForTitleView( TitleView pTitleView, CustomizationItem pCustomizationItem ) {
            // The item is stored first, so the view still carries it for a later SelectTitle.
            pTitleView.CustomizationItem= pCustomizationItem;

            // Requests the display data from the database when the customization item id in the profile is the same as the db ( item id )
            // Every item in the database has an id, when you get the item from your profile, you can find the matching data
            ProfileCustomizationItemData    pItemData= pCustomizationItem.GetData();

            // Title Text
            string  sTitle= Localization.GetString( pItemData.DisplayTitleKeyName );

            // The text is written straight into the given view's private field, which a static
            // member of this class is allowed to do.
            pTitleView.m_pTitleText.text= sTitle;
        }

        /// <summary>
        /// A concrete subclass gives UnityEvent&lt;TitleView&gt; a non-generic type, which Unity
        /// needs to serialize and list it in the Inspector.
        /// </summary>
        public class OpenTitleEvent : UnityEvent< TitleView > {}
    }
}
