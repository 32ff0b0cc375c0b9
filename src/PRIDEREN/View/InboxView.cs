/*
 * Exposes the serialized RectTransform that holds the inbox widgets through a read-only property.
 */
using UnityEngine;

namespace PRIDEREN.View
{
    public class InboxView : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _widgetList;

        public RectTransform WidgetList { get { return _widgetList; } }
    }
}
