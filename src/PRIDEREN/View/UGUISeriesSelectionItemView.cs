/*
 * Displays one series entry: SetName shows the localized text for the given key, and the
 * background RawImage is exposed for callers to fill.
 */
using Lorrorio.Localization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUISeriesSelectionItemView : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _nameLabel;
        [SerializeField]
        private RawImage _seriesBackground;

        public RawImage SeriesBackground => _seriesBackground;

        public void SetName(string name)
        {
            _nameLabel.text = Localization.GetString(name);
        }
    }
}
