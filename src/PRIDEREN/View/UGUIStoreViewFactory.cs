/*
 * Singleton factory that instantiates the hard currency bundle prefab and places it under a given
 * parent at that parent's origin and unit scale, returning its bundle view component.
 */
using UnityEngine;
using Lorrorio.Core;

namespace PRIDEREN.View
{
    public class UGUIStoreViewFactory : SingletonBehaviour<UGUIStoreViewFactory>
    {
        [SerializeField]
        private GameObject prefabIAPBundleHard;

        private void ReparentUIObject(GameObject obj, Vector3 position, Transform parent = null)
        {
            // SetParent keeps the world position, so the next two lines reset scale and local
            // position; a null parent puts the object at the scene root.
            obj.transform.SetParent(parent);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = position;
        }

        public UGUICurrencyBundleView CreateIAPBundleHardView(Transform parent)
        {
            var instance = Instantiate(prefabIAPBundleHard);
            ReparentUIObject(instance, Vector3.zero, parent);
            return instance.GetComponent<UGUICurrencyBundleView>();
        }
    }
}
