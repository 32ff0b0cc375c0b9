using TMPro;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    /// <summary>
    /// Inbox widget of a daily event that has ended: the factory fills its title, background and
    /// the player's rank.
    /// </summary>
    public class AcitvityLogWidgetExpiredEvent : ActivityLogWidgetViewBase
    {
        public TextMeshProUGUI Title;
        public TextMeshProUGUI Rank;
        public RawImage Background;
    }
}
