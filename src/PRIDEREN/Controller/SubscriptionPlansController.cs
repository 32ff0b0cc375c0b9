/*
 * Shows subscription plan products. Start sets platform-specific store rules text and launches
 * LoadContent, which clears the list, fetches plans and creates one product view per plan, filled
 * with the product and the user's VIP data. Callers can poll the loading flag through
 * IsLoadingContent, and a finished promotion purchase reloads the whole list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using PRIDEREN.Utilities;
using PRIDEREN.View;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.Controller
{
    public class SubscriptionPlansController : MonoBehaviour
    {
        [SerializeField]
        private UGUISubscriptionPlansListView _listView;

        [SerializeField]
        private GameObject m_pSampleProductPrefab;

        [SerializeField]
        private TMPro.TextMeshProUGUI m_textStoreRules;

        private List<Product> m_lProducts;
        private List<UGUISubscriptionPlanProductView> m_lProductsView = new List<UGUISubscriptionPlanProductView>();

        private bool m_bIsLoadingContent = false;

        void Start()
        {
            if (m_textStoreRules != null)
            {
                // iPhone builds get the Apple text key; every other platform, the editor included,
                // gets the Android one.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    m_textStoreRules.text = Localization.GetString("Subscription_Vault_Details_Apple");
                }
                else
                {
                    m_textStoreRules.text = Localization.GetString("Subscription_Vault_Details_Android");
                }
            }

            StartCoroutine(LoadContent());
        }

        public IEnumerator LoadContent()
        {
            m_bIsLoadingContent = true;
            // Existing views are removed first, so a reload after a promotion purchase doesn't
            // stack duplicate entries.
            _listView.Clean<UGUISubscriptionPlanProductView>();
            m_lProductsView.Clear();

            var request = NetworkPurchaseService.GetSubscriptionPlanProducts();
            yield return StartCoroutine(request);

            m_lProducts = request.Current.Payload.ToList();

            var pVip = ApplicationContextProxy.UserProfile.Vip;
            for (int i = 0; i < m_lProducts.Count; i++)
            {
                var pProduct = m_lProducts[i];
                var pProductView = GameObject.Instantiate(m_pSampleProductPrefab);
                var pProductViewController = pProductView.GetComponent<UGUISubscriptionPlanProductView>();
                pProductViewController.LoadContent(pProduct);
                pProductViewController.LoadUserVip(pVip);

                m_lProductsView.Add(pProductViewController);
                // Parented with worldPositionStays false so the view keeps its prefab layout, and
                // given sibling index i so plans appear in payload order.
                pProductViewController.transform.SetParent(_listView.ListRoot, false);
                pProductViewController.transform.SetSiblingIndex(i);
            }

            // Cleared only once every view is built, so IsLoadingContent stays true through the
            // network wait.
            m_bIsLoadingContent = false;
        }

        public bool IsLoadingContent()
        {
            return m_bIsLoadingContent;
        }

        public void OnFinishedPromotionPurchaseFlow()
        {
            StartCoroutine(LoadContent());
        }

        /// <summary>
        /// Restore goes through GameUtility.ManualRestorePurchases; the plan list isn't reloaded
        /// here.
        /// </summary>
        public void OnClickRestore()
        {
            Debug.Log("OnClickRestore");
            GameUtility.ManualRestorePurchases();
        }
    }
}
