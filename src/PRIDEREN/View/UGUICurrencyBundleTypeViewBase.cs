/*
 * Base class for a list of currency bundle views under a shared root, with a scroll view and a
 * promotion banner. Subclasses create each view through CreateIAPBundleView; the hard currency
 * subclass adds it to _bundleViews, which both lookups search in order by product id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public abstract class UGUICurrencyBundleTypeViewBase : MonoBehaviour
    {
        [SerializeField]
        protected Transform _bundlesRoot;
        [SerializeField]
        protected ScrollRect _scrollView;
        [SerializeField]
        protected UGUICurrencyPromotionView _promotionView;

        protected List<UGUICurrencyBundleView> _bundleViews = new List<UGUICurrencyBundleView>();

        public List<UGUICurrencyBundleView> BundleViews
        {
            get { return _bundleViews; }
        }

        /// <summary>
        /// Coroutine that eases the vertical scroll toward the bottom, with velocity carried
        /// between frames by ref. It stops once the normalized position drops to 0.1, because
        /// SmoothDamp only approaches 0 and never lands on it.
        /// </summary>
        private IEnumerator ScrollBundleToBottom()
        {
            float velocity = 0.0f;
            float smoothTime = 0.1f;
            while (_scrollView.verticalNormalizedPosition > 0.1f)
            {
                _scrollView.verticalNormalizedPosition = Mathf.SmoothDamp(_scrollView.verticalNormalizedPosition, 0.0f, ref velocity, smoothTime);
                yield return null;
            }
        }

        public void SetPromotionText(string promotion)
        {
            _promotionView.SetPromotionText(promotion);
        }

        /// <summary>
        /// Returns the first view whose ProductId matches sku, or null when none does.
        /// </summary>
        public UGUICurrencyBundleView GetIAPBundleView(string sku)
        {
            foreach (var Item in _bundleViews)
            {
                if (Item.ProductId == sku)
                {
                    return Item;
                }
            }

            return null;
        }

        /// <summary>
        /// Same search as GetIAPBundleView, done by index with an ordinal string.Equals.
        /// </summary>
        protected UGUICurrencyBundleView GetBundleSlotView(string id)
        {
            for (int i = 0; i < _bundleViews.Count; i++)
            {
                if (string.Equals(_bundleViews[i].ProductId, id))
                {
                    return _bundleViews[i];
                }
            }
            return null;
        }

        public abstract UGUICurrencyBundleView CreateIAPBundleView();
    }
}
