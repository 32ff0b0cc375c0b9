using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    /// <summary>
    /// Inbox widget of an event that has ended: the factory fills its title, background, the
    /// player's rank or score and the coalition's.
    /// </summary>
    public class AcitvityLogWidgetExpiredEventV2 : ActivityLogWidgetViewBase
    {
        public TextMeshProUGUI Title;
        public RawImage Background;
        public GameObject PlayerIcon;
        public TextMeshProUGUI Player;
        public TextMeshProUGUI PlayerTitle;
        public TextMeshProUGUI Coalition;
        public TextMeshProUGUI CoalitionTitle;
    }
}
