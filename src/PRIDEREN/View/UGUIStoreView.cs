/*
 * Store screen root holding the hard currency bundle list. The root starts hidden on Awake.
 * InitAllBundles shows it and creates the requested number of bundle views through the list's
 * CreateIAPBundleView, and GetCurrentView returns that list.
 */
using UnityEngine;

namespace PRIDEREN.View
{
    public class UGUIStoreView : MonoBehaviour
    {
        [SerializeField]
        private GameObject _root;
        [SerializeField]
        private UGUIHardCurrencyBundleView _hardBundlesView;

        public UGUIHardCurrencyBundleView HardBundlesView
        {
            get { return _hardBundlesView; }
            set { _hardBundlesView = value; }
        }

        void Awake()
        {
            _root.SetActive(false);
        }

        private void InitBundles(UGUICurrencyBundleTypeViewBase bundlesView, int max)
        {
            // Each call adds views, so calling InitAllBundles twice with 5 leaves 10 views in the
            // list rather than 5.
            for (int i = 0; i < max; i++)
            {
                bundlesView.CreateIAPBundleView();
            }
        }

        public void InitAllBundles(int hardItemCount)
        {
            _root.SetActive(true);
            InitBundles(_hardBundlesView, hardItemCount);
        }

        public UGUICurrencyBundleTypeViewBase GetCurrentView()
        {
            return _hardBundlesView;
        }
    }
}
