/*
 * Hard currency variant: each new bundle view comes from the store view factory under the bundles
 * root and is recorded in the inherited list.
 */
namespace PRIDEREN.View
{
	public class UGUIHardCurrencyBundleView : UGUICurrencyBundleTypeViewBase
	{
		public override UGUICurrencyBundleView CreateIAPBundleView()
		{
			var view = UGUIStoreViewFactory.Instance.CreateIAPBundleHardView(_bundlesRoot);
		    _bundleViews.Add(view);
		    return view;
		}
	}
}
