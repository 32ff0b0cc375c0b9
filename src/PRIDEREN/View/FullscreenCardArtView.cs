/*
 * A fullscreen art popup that grows out of a source RawImage and shrinks back into it when closed.
 * The caller supplies the art through SetCardData and the source geometry through
 * SetAnimationData. Start then runs the appear animation from the stored start position, size and
 * UV rect. While the popup exists it disables the first FullscreenCardContainer found in the
 * scene, and OnDisable enables it again. A pointer click or background click plays the animation
 * in reverse, fades the fade groups out and destroys the popup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PRIDEREN.Data;
using System.Collections;
using PRIDEREN;
using Solmevio.Utils;

namespace PRIDEREN.View
{
    public class FullscreenCardArtView : AutoReferenceMonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        protected RawImage m_imageCardArt;
        [SerializeField]
        protected Image m_imageBackground;
        [SerializeField]
        protected CanvasGroup[] m_vFadeGroups;

        [Header("Animation")]
        [SerializeField]
        protected float m_fAnimationDuration;

        [IgnoreAutoReference]
        [SerializeField]
        protected Transform m_tMoveContent;

        [SerializeField]
        protected Lorrorio.Interpolate.EaseType m_eEaseType;

        /// <summary>
        /// Start values captured from the source image by SetAnimationData. The appear animation
        /// moves from them to the root origin, the final size and the full UV rect.
        /// </summary>
        protected Vector3 m_vStartPosition;
        protected Vector2 m_vStartSize;
        protected Vector2 m_vFinalSize;
        protected Rect m_vStartUv;
        /// <summary>
        /// Set for the whole duration of any animation, so Close ignores clicks made during the
        /// appear or close animation.
        /// </summary>
        protected bool m_bAnimating;

        private CardData m_pCardData;
        private CardArtData m_pArtData;
        private FullscreenCardContainer m_pFullscreenCardContainer;

		protected void Start()
        {
            // Only the first container found is disabled; the same reference is re-enabled in
            // OnDisable.
            m_pFullscreenCardContainer = FindObjectOfType<FullscreenCardContainer>();

            if (m_pFullscreenCardContainer != null)
            {
                m_pFullscreenCardContainer.enabled = false;
            }

            // Unity calls Start before the first Update, so data set right after the popup is
            // instantiated is in place when the animation reads it.
            StartCoroutine(AnimateCard(true));
        }

        protected void OnDisable()
        {
            if (m_pFullscreenCardContainer != null)
            {
                m_pFullscreenCardContainer.enabled = true;
            }
        }

        public void SetCardData(CardData pCardData, CardArtData pArtData)
        {
            if (m_imageCardArt != null)
            {
                SeriesType pSerieType = pCardData.Series;
                // The art is requested with white for both colour arguments.
                ArtManager.RequestRawImageSprite(pArtData.ArtId, m_imageCardArt, ArtManager.GetCardArtPath(pSerieType.ToString(), pArtData.ArtId), Color.white, Color.white);
            }

            if (m_imageBackground != null)
            {
                Rarity eCurrentRarity = pCardData.Rarity;
                m_imageBackground.color = IconFactory.Instance.GetRarityColor(eCurrentRarity);
            }

            m_pCardData = pCardData;
            m_pArtData = pArtData;
        }

        public void SetAnimationData(RawImage pSourceFrom, Vector2  vFinalSize)
        {
            if (m_tMoveContent != null)
            {
                // Converted into the space of m_tMoveContent's parent so the value can be assigned
                // directly to localPosition.
                m_vStartPosition = m_tMoveContent.parent.InverseTransformPoint(pSourceFrom.rectTransform.position);
            }

            m_vStartSize = pSourceFrom.rectTransform.GetSize();
            m_vFinalSize = vFinalSize;

            if (pSourceFrom != null)
            {
                // The UV rect is copied so the popup starts with the same crop the source image
                // shows.
                m_vStartUv = pSourceFrom.uvRect;
            }
        }

        public void SetCardData(Entity pCardEntity)
        {
            CardData pCardData = pCardEntity.GetComponent<CardData>();
            CardArtData pArtData = pCardEntity.GetComponent<CardArtData>();
            SetCardData(pCardData, pArtData);
        }

        public void SetPosition(Vector3 vPosition)
        {
            if (m_tMoveContent != null)
            {
                m_tMoveContent.localPosition = vPosition;
            }
        }

        public Vector3 GetPosition()
        {
            if (m_tMoveContent != null)
            {
                return m_tMoveContent.localPosition;
            }
            return Vector3.zero;
        }

        public void SetSize(Vector2 vSize)
        {
            if (m_imageCardArt != null)
            {
                m_imageCardArt.rectTransform.SetSize(vSize);
            }
        }

        protected void SetMaskingSize(Rect stRect)
        {
            if (m_imageCardArt != null)
            {
                m_imageCardArt.uvRect = stRect;
            }
        }

        protected void SetAlpha(float fAlpha)
        {
            if (m_vFadeGroups != null)
            {
                foreach (var pGroup in m_vFadeGroups)
                {
                    pGroup.alpha = fAlpha;
                }
            }
        }

        /// <summary>
        /// On appear, the card moves from the start position to the root origin, grows from the
        /// start size to the final size, and opens its UV rect to the full image. On disappear,
        /// each pair is swapped so the same interpolation plays backwards, and then a second loop
        /// fades the fade groups from 1 to 0. No fade runs on appear.
        /// </summary>
        protected IEnumerator AnimateCard(bool bAppear)
        {
            m_bAnimating = true;
            Lorrorio.Interpolate.Function pEaseFunction = Lorrorio.Interpolate.Ease(m_eEaseType);

            float fElapsedTime = 0.0f;
            float fPercentTime = 0.0f;
            float fAnimDuration = m_fAnimationDuration;
            Vector2 vSizeS = m_vStartSize;
            Vector2 vSizeF = m_vFinalSize;
            Vector2 vPositionF = m_vStartPosition;
            Vector2 vPositionR = Vector2.zero;
            if (m_tMoveContent != null)
            {
                // The root's world origin is converted into the parent's space, giving the target
                // local position for the centred card.
                vPositionR = m_tMoveContent.parent.InverseTransformPoint(m_tMoveContent.root.TransformPoint(Vector3.zero));
            }
            Rect stMaskStart = m_vStartUv;
            Rect stMaskFinal = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

            float fAlphaS = 0.0f;
            float fAlphaF = 1.0f;


            if (m_imageBackground != null)
            {
                m_imageBackground.enabled = true;
            }

            if (bAppear)
            {
                fAlphaS = 1.0f;
            }
            else
            {
                RenrenorGeneralUtility.Swap(ref vPositionF, ref vPositionR);
                RenrenorGeneralUtility.Swap(ref vSizeS, ref vSizeF);
                RenrenorGeneralUtility.Swap(ref fAlphaS, ref fAlphaF);
                RenrenorGeneralUtility.Swap(ref stMaskStart, ref stMaskFinal);
            }

            SetPosition(vPositionF);
            SetSize(vSizeS);

            Rect stCurrRect = new Rect();

            while (fElapsedTime < fAnimDuration)
            {
                // Unscaled time keeps the animation running while Time.timeScale is 0. The clamp
                // makes the last step land exactly on 1. For example, with a 0.3 duration, 0.28
                // plus 0.05 clamps to 0.3. With a zero duration the loop is skipped and only the
                // initial position and size are applied.
                fElapsedTime = Mathf.Min(fElapsedTime + Time.unscaledDeltaTime, fAnimDuration);
                fPercentTime = fElapsedTime / fAnimDuration;

                float fEasing = pEaseFunction(fPercentTime);
                Vector2 vCurrSize = Vector2.Lerp(vSizeS, vSizeF, fEasing);
                Vector2 vCurrPos = Vector2.Lerp(vPositionF, vPositionR, fEasing);
                stCurrRect.position = Vector2.Lerp(stMaskStart.position, stMaskFinal.position, fEasing);
                stCurrRect.size = Vector2.Lerp(stMaskStart.size, stMaskFinal.size, fEasing);

                SetSize(vCurrSize);
                SetPosition(vCurrPos);
                SetMaskingSize(stCurrRect);

                yield return null;
            }

            if (!bAppear)
            {
                // The background is turned off before the fade so only the fade groups fade out.
                if (m_imageBackground != null)
                {
                    m_imageBackground.enabled = false;
                }

                fElapsedTime = 0.0f;

                while (fElapsedTime < fAnimDuration)
                {
                    fElapsedTime = Mathf.Min(fElapsedTime + Time.unscaledDeltaTime, fAnimDuration);
                    fPercentTime = fElapsedTime / fAnimDuration;
                    float fEasing = pEaseFunction(fPercentTime);
                    float fAlpha = Mathf.Lerp(fAlphaS, fAlphaF, fEasing);

                    SetAlpha(fAlpha);

                    yield return null;
                }
            }

            m_bAnimating = false;
        }

        private void Close()
        {
            if (!m_bAnimating)
            {
                // Ignored while an animation runs, so a second close cannot start over a running
                // one.
                StartCoroutine(_Close());
            }
        }

        private IEnumerator _Close()
        {
            // Waits for the reverse animation and fade to finish before destroying the popup.
            // Destroying it also triggers OnDisable, which restores the container.
            yield return StartCoroutine(AnimateCard(false));
            Destroy(gameObject);
        }

        public void OnClickBackground()
        {
            Close();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A click already consumed by another handler is ignored. Use marks this one as
            // consumed so other handlers skip it.
            if (!eventData.used)
            {
                eventData.Use();
                Close();
            }
        }
    }
}
