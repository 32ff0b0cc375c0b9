/*
 * Shows the mana gained in one battle log entry, one label per color plus one for planeswalker
 * mana. For each, the label's parent object is shown only for a positive amount, and the label is
 * formatted with a plus sign and at least two digits, e.g. 5 gives "+05" and 12 gives "+12".
 */
using PRIDEREN.Data;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN
{
    public class BattleLogManaView : MonoBehaviour
    {
        [SerializeField] private Text _manaGainRed;
        [SerializeField] private Text _manaGainBlue;
        [SerializeField] private Text _manaGainGreen;
        [SerializeField] private Text _manaGainWhite;
        [SerializeField] private Text _manaGainBlack;

        [SerializeField] private Text _manaGainPlaneswalker;

        public void SetEntryData(BattleLogEntry entry)
        {
            // A color missing from ManaGains leaves the out value at 0, which hides that color's
            // group; the same pattern repeats for each color below.
            int manaRed = 0;
            entry.ManaGains.TryGetValue(ManaColor.Red, out manaRed);

            _manaGainRed.transform.parent.gameObject.SetActive(manaRed > 0);
            _manaGainRed.text = string.Format("+{0:00}", manaRed);

            int manaBlue = 0;
            entry.ManaGains.TryGetValue(ManaColor.Blue, out manaBlue);

            _manaGainBlue.transform.parent.gameObject.SetActive(manaBlue > 0);
            _manaGainBlue.text = string.Format("+{0:00}", manaBlue);

            int manaGreen = 0;
            entry.ManaGains.TryGetValue(ManaColor.Green, out manaGreen);

            _manaGainGreen.transform.parent.gameObject.SetActive(manaGreen > 0);
            _manaGainGreen.text = string.Format("+{0:00}", manaGreen);

            int manaWhite = 0;
            entry.ManaGains.TryGetValue(ManaColor.White, out manaWhite);

            _manaGainWhite.transform.parent.gameObject.SetActive(manaWhite > 0);
            _manaGainWhite.text = string.Format("+{0:00}", manaWhite);

            int manaBlack = 0;
            entry.ManaGains.TryGetValue(ManaColor.Black, out manaBlack);

            _manaGainBlack.transform.parent.gameObject.SetActive(manaBlack > 0);
            _manaGainBlack.text = string.Format("+{0:00}", manaBlack);

            // Planeswalker mana is a separate field of the entry, not a ManaGains key.
            _manaGainPlaneswalker.transform.parent.gameObject.SetActive(entry.PlaneswalkerManaGain > 0);
            _manaGainPlaneswalker.text = string.Format("+{0:00}", entry.PlaneswalkerManaGain);
        }
    }
}
