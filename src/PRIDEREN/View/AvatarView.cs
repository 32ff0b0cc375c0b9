/*
 * Shows one customization item as an avatar tile: lock overlay with a tinted image, VIP badge,
 * store-availability badge, highlight, and a loading animation while its image is fetched. The
 * static RequestImageForAvatarView binds an item to a view and starts the framed image request,
 * clearing the loading flag when it finishes. OnEnable shows the loading texture, and OnDisable
 * clears the image, lock and store badge, so a re-enabled tile starts neutral. SelectAvatar raises
 * onOpenAvatar with this view.
 */
using Lorrorio.Localization;
using PRIDEREN.Model;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class AvatarView : MonoBehaviour
    {
        #region Serialized fields

        [Header("View")]
        [SerializeField] private GameObject m_pLock;
        [SerializeField] private Color m_pLockedColor;
        [SerializeField] private Color m_pUnlockedColor;

        [Header("UI")]
        [SerializeField] private RawImage m_pAvatarImage;
        [SerializeField] private GameObject m_pHighlight;

        [Header("UI Store Status")]
        [SerializeField] private GameObject m_pStoreStatusRoot;
        [SerializeField] private GameObject m_pInStoreStatus;
        [SerializeField] private GameObject m_pAvailableSoonStatus;

        [Header("VIP")]
        [SerializeField] private GameObject m_pAvailableVIP;
        [SerializeField] private TextMeshProUGUI m_tVIPText;

        [Header("Loading")]
        [SerializeField] private Texture m_pLoadingTexture;
        [SerializeField] private Animator m_pAnimator;

        #endregion

        #region Properties

        public CustomizationItem CustomizationItem { get; private set; }

        /// <summary>
        /// Read from the lock object's own active flag, not from a stored field.
        /// </summary>
        public bool Locked { get { return m_pLock.activeSelf; } }

        #endregion
        public OpenAvatarEvent onOpenAvatar = new OpenAvatarEvent();

        #region Public methods

        public void SetLockState(bool bLocked)
        {
            m_pLock.SetActive(bLocked);
            // Locked reflects the value just set, so the tint follows bLocked.
            if (Locked)
            {
                m_pAvatarImage.color = m_pLockedColor;
            }
            else{
                m_pAvatarImage.color = m_pUnlockedColor;
            }
        }

        public void SetVIPState(bool IsVIP)
        {
            // The localized VIP tier text is formatted with an empty argument; IsVIP only controls
            // whether the badge is shown.
            var vipTier = String.Format(Lorrorio.Localization.Localization.GetString("Subscription_VIPTier"), string.Empty);
            m_tVIPText.text = vipTier;
            m_pAvailableVIP.SetActive(IsVIP);
        }

        public void SetStoreState(AvatarStoreState eAvatarStoreState)
        {
            // All three badges are hidden first. None, or any value not handled below, leaves them
            // all hidden.
            m_pStoreStatusRoot.SetActive(false);
            m_pAvailableSoonStatus.SetActive(false);
            m_pInStoreStatus.SetActive(false);

            switch(eAvatarStoreState)
            {
                case AvatarStoreState.WillBeAvailableSoon:
                    m_pStoreStatusRoot.SetActive(true);
                    m_pAvailableSoonStatus.SetActive(true);
                    break;

                case AvatarStoreState.IsAvailableInStore:
                    m_pStoreStatusRoot.SetActive(true);
                    m_pInStoreStatus.SetActive(true);
                    break;
            }
        }

        #endregion

        #region Unity events

        protected virtual void OnEnable()
        {
            m_pAvatarImage.texture = m_pLoadingTexture;
            // Resets to the full texture rectangle so the loading texture is shown whole, whatever
            // UV rect was set before.
            m_pAvatarImage.uvRect = new Rect(0, 0, 1, 1);
        }

        public void SelectAvatar()
        {
            if (onOpenAvatar != null)
            {
                onOpenAvatar.Invoke(this);
            }
        }

        #endregion

        #region Public methods

        public void SetHighlightActive(bool bActive)
        {
            m_pHighlight.SetActive(bActive);
        }

        public bool IsHighlighted()
        {
            return m_pHighlight.activeSelf;
        }

        protected virtual void OnDisable()
        {
            // Leaves the tile unlocked with no store badge; the highlight and VIP badge are not
            // touched.
            m_pAvatarImage.texture = null;
            SetLockState(false);
            SetStoreState(AvatarStoreState.None);
        }

        #endregion

        #region Static methods
        public static ArtManager.Texture2DRequest RequestImageForAvatarView(
            AvatarView pAvatarView,
            CustomizationItem pCustomizationItem,
            Action pOnDone = null
            )
        {
            // Loading stays true until the request's callback runs.
            pAvatarView.m_pAnimator.SetBool("Loading", true);

            pAvatarView.CustomizationItem = pCustomizationItem;
            var pCustomizationItemData = pCustomizationItem.GetData();
            var sAssetName = pCustomizationItemData.DisplayAssetName;
            var sAssetSet = pCustomizationItemData.DisplayAssetSet;
            // The path is built from the item's display set and asset name.
            var sAssetPath = ArtManager.GetCardArtPath(sAssetSet, sAssetName);
            
            return ArtManager.RequestFramedRawImage(
                sAssetName,
                sAssetPath,
                pAvatarView.m_pAvatarImage,
                pCustomizationItemData.DisplayAssetRectDataGrid,
                pCustomizationItemData.TextureSizeType,
                true,
                () =>
                {
                    // If the view has been destroyed by the time the callback runs, Unity's null
                    // check on it skips both the flag reset and pOnDone.
                    if (pAvatarView != null && pAvatarView.m_pAnimator != null)
                    {
                        pAvatarView.m_pAnimator.SetBool("Loading", false);

                        if (pOnDone != null)
                        {
                            pOnDone();
                        }
                    }
                }
                    );
        }
        #endregion
        /// <summary>
        /// Concrete UnityEvent subclass carrying the AvatarView that was selected.
        /// </summary>
        public class OpenAvatarEvent : UnityEngine.Events.UnityEvent<AvatarView>
        {

        }
    }
}
