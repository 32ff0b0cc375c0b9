/*
 * Fills one combat row of the battle log from an entry: the attacking card, the blocking card if
 * any, and the attacked player if any. Each side shows its name, current values and damage taken,
 * with values colored from the current amount and the card's base stats or the player's maximum
 * health. The turn view calls SetEntryData once per spawned combat entry, and only for entries
 * that have a source card.
 */
using Lorrorio.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN
{
    public class BattleLogCombatEntryView : MonoBehaviour
    {
        [SerializeField] private BattleLogCombatCreatureView _sourceView;
        [SerializeField] private BattleLogCombatCreatureView _targetView;
        [SerializeField] private BattleLogCombatPlaneswalkerView _planeswalkerView;

        public void SetEntryData(BattleLogEntry entry)
        {
            if (entry.SourceCard != null)
            {
                _sourceView.Name.text = Model.DescriptionGenerator.GetCardTitleHint(entry.SourceCard);
                _sourceView.Power.text = entry.AttackerPower.ToString();
                _sourceView.Toughness.text = entry.AttackerToughness.ToString();

                // Damage is hidden when zero and shown negated otherwise, e.g. AttackerDamage 3
                // shows "-3" in the critical color.
                _sourceView.Damage.gameObject.SetActive(entry.AttackerDamage != 0);
                _sourceView.Damage.text = (entry.AttackerDamage * -1).ToString();
                _sourceView.Damage.color = ApplicationContextProxy.ApplicationContext.HealthColor.CriticalModifier;

                var sourceCardStats = entry.SourceCard.GetComponent<Model.Stats>();
                // Colors come from GetHealthColor given the current value and the base value read
                // from the card's Stats component; toughness uses BaseToughness and power uses
                // BasePower.
                _sourceView.Toughness.color = ApplicationContextProxy.ApplicationContext.HealthColor.GetHealthColor(entry.AttackerToughness, sourceCardStats.BaseToughness);
                _sourceView.Power.color = ApplicationContextProxy.ApplicationContext.HealthColor.GetHealthColor(entry.AttackerPower, sourceCardStats.BasePower);
            }

            // The target card and attacked player rows are toggled to match the entry, so only the
            // sides present in the entry are visible.
            _targetView.gameObject.SetActive(entry.TargetCard != null);
            if (entry.TargetCard != null)
            {
                _targetView.Name.text = Model.DescriptionGenerator.GetCardTitleHint(entry.TargetCard);
                _targetView.Power.text = entry.BlockerPower.ToString();
                _targetView.Toughness.text = entry.BlockerToughness.ToString();

                _targetView.Damage.gameObject.SetActive(entry.BlockerDamage != 0);
                _targetView.Damage.text = (entry.BlockerDamage * -1).ToString();
                _targetView.Damage.color = ApplicationContextProxy.ApplicationContext.HealthColor.CriticalModifier;

                var targetsStats = entry.TargetCard.GetComponent<Model.Stats>();

                _targetView.Toughness.color = ApplicationContextProxy.ApplicationContext.HealthColor.GetHealthColor(entry.BlockerToughness, targetsStats.BaseToughness);
                _targetView.Power.color = ApplicationContextProxy.ApplicationContext.HealthColor.GetHealthColor(entry.BlockerPower, targetsStats.BasePower);
            }

            _planeswalkerView.gameObject.SetActive(entry.TargetPlayer != null);
            if (entry.TargetPlayer != null)
            {
                // Shows the account username when set, otherwise the localized player name, the
                // same rule the other battle log views use.
                _planeswalkerView.Name.text = !string.IsNullOrEmpty(entry.TargetPlayer.Username) ? entry.TargetPlayer.Username : Localization.GetString(entry.TargetPlayer.Name);
                _planeswalkerView.Damage.gameObject.SetActive(entry.TargetDamage != 0);
                _planeswalkerView.Damage.text = (entry.TargetDamage * -1).ToString();
                _planeswalkerView.Damage.color = ApplicationContextProxy.ApplicationContext.HealthColor.CriticalModifier;
                _planeswalkerView.Health.text = entry.AttackedPlaneswalkerHealth.ToString();
                // Health is colored against the planeswalker's MaxHp.
                _planeswalkerView.Health.color = ApplicationContextProxy.ApplicationContext.HealthColor.GetHealthColor(entry.AttackedPlaneswalkerHealth, entry.TargetPlayer.Planeswalker.MaxHp);
            }
        }
    }
}
