/*
 * Holds a list container. AddItem reparents objects under the list root without keeping their
 * world position, and Clear destroys every current child. The dispatcher property only stores a
 * reference for other code.
 */
using Lorrorio.Core.Extensions;
using Lorrorio.Localization;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using Solmevio.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace PRIDEREN.View { 
    public class UGUIPlaneswalkerVaultListView : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _listRoot;
        private UpgradeVaultEventDispatcher _eventDispatcher;

        public UpgradeVaultEventDispatcher EventDispatcher { get { return _eventDispatcher; } set { _eventDispatcher = value; } }

        public void AddItem(GameObject item)
        {
            item.transform.SetParent(_listRoot, false);
        }

        public void Clear()
        {
            foreach (Transform oldChild in _listRoot)
            {
                // Unity's Destroy takes effect at the end of the frame, so the children stay in
                // the hierarchy until then.
                Destroy(oldChild.gameObject);
            }
        }
    }
}
