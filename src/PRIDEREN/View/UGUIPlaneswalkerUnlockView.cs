/*
 * Shows one line of text for a planeswalker level-up bonus. The enum overload of SetBonus stores
 * the bonus type and value, then RefreshData picks a localized format string for that type and
 * inserts the value. The string overload instead localizes the given bonus name and formats it
 * into the level-ability template; it leaves the stored type and value unchanged.
 */
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUIPlaneswalkerUnlockView : MonoBehaviour
    {
        [SerializeField]
        private Image _imageBackground;
        [SerializeField]
        private TextMeshProUGUI _unlockText;
        /// <summary>
        /// Set only by the enum overload of SetBonus, which RefreshData reads to rebuild the text.
        /// </summary>
        private PlaneswalkerLevelBonusType _bonusType;
        private int _bonusValue;

        public void SetBonus(PlaneswalkerLevelBonusType bonusType, int bonusValue)
        {
            _bonusType = bonusType;
            _bonusValue = bonusValue;
            RefreshData();
        }

        /// <summary>
        /// The localized name becomes {0} and the value {1} in the
        /// "Planeswalker_LevelUp_Level_Ability" template, so the template's wording decides the
        /// order in which they appear.
        /// </summary>
        public void SetBonus(string bonusName, int bonusValue)
        {
            string bonusText = Localization.GetString(bonusName);
            _unlockText.text = string.Format(Localization.GetString("Planeswalker_LevelUp_Level_Ability"), bonusText, bonusValue);

        }

        void RefreshData()
        {
            string unlockString = string.Empty;
            // Each of the five colours uses a Modifier key; Creature, Spell and Support use Limit
            // keys. Every template receives the value as {0}; for example, Red with 2 formats
            // "Planeswalker_LevelUp_Modifier_red" with 2.
            switch (_bonusType)
            {
                case PlaneswalkerLevelBonusType.Black:
                    {
                        unlockString = string.Format(Localization.GetString("Planeswalker_LevelUp_Modifier_black"), _bonusValue);
                        break;
                    }
                case PlaneswalkerLevelBonusType.White:
                    {
                        unlockString = string.Format(Localization.GetString("Planeswalker_LevelUp_Modifier_white"), _bonusValue);
                        break;
                    }
                case PlaneswalkerLevelBonusType.Blue:
                    {
                        unlockString = string.Format(Localization.GetString("Planeswalker_LevelUp_Modifier_blue"), _bonusValue);
                        break;
                    }
                case PlaneswalkerLevelBonusType.Red:
                    {
                        unlockString = string.Format(Localization.GetString("Planeswalker_LevelUp_Modifier_red"), _bonusValue);
                        break;
                    }
                case PlaneswalkerLevelBonusType.Green:
                    {
                        unlockString = string.Format(Localization.GetString("Planeswalker_LevelUp_Modifier_green"), _bonusValue);
                        break;
                    }
                case PlaneswalkerLevelBonusType.Creature:
                    {
                        unlockString = string.Format(Localization.GetString("Planeswalker_LevelUp_Limit_Creature"), _bonusValue);
                        break;
                    }
                case PlaneswalkerLevelBonusType.Spell:
                    {
                        unlockString = string.Format(Localization.GetString("Planeswalker_LevelUp_Limit_Spell"), _bonusValue);
                        break;
                    }
                case PlaneswalkerLevelBonusType.Support:
                    {
                        unlockString = string.Format(Localization.GetString("Planeswalker_LevelUp_Limit_Support"), _bonusValue);
                        break;
                    }
                case PlaneswalkerLevelBonusType.Hp:
                    {
                        unlockString = string.Format(Localization.GetString("Planeswalker_LevelUp_HP"), _bonusValue);
                        break;
                    }
                // LevelAbility adds no text, so the label ends up empty for this type.
                case PlaneswalkerLevelBonusType.LevelAbility:
                    {
                        break;
                    }
                case PlaneswalkerLevelBonusType.Regenerate:
                    {
                        unlockString = string.Format(Localization.GetString("Planeswalker_LevelUp_Regenerate"), _bonusValue);
                        break;
                    }
                // A type with no case of its own shows the enum member name, a space and the
                // value, so the label still shows something readable.
                default:
                    {
                        unlockString = _bonusType.ToString() + " " + _bonusValue.ToString(); 
                        break;
                    }
            }
            // Assigned in every case, so the label is cleared when the string is empty.
            _unlockText.text = unlockString;
        }


    }
}
