/*
 * Turns card and ability data into text. Localization keys come from a card's title, as a stem
 * plus _Title or _Desc, and are resolved through Localization, with {n} placeholders filled from
 * the card's variables. A localized description can then be split into typed lines for saga
 * chapters and planeswalker costs. The rule-text helpers build English phrases from conditions,
 * comparisons and filters, with GetSubject relying on GetCollection and AppendWord. All members
 * are static and share nothing but the Roman numeral table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Lorrorio.Localization;
using PRIDEREN.Conditions;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    /// <summary>
    /// Builds the texts of cards and abilities: the localized title and description of a card
    /// (keys made from its title), the parts of a description (saga chapters and planeswalker
    /// abilities), and the plain-English rule text the conditions, triggers and actions compose.
    /// </summary>
    public static class DescriptionGenerator
    {
        /// <summary>
        /// The kind of a description line, as chosen in GetDescriptionLocalizedAdvanced: Saga for
        /// chapter lines, the three Ability kinds by the sign of a planeswalker cost, and
        /// AbilityPassive for every other line.
        /// </summary>
        public enum TextType
        {
            Saga,
            AbilityPassive,
            AbilityNeutral,
            AbilityMinus,
            AbilityPlus,
        }

        /// <summary>
        /// One line of a card description and what it stands for.
        /// </summary>
        public class TextData
        {
            private readonly TextType _type;
            private readonly string _text;
            private readonly int[] _sagaValue;

            public TextData(TextType type, string text, int[] sagaValue)
            {
                _type = type;
                _text = text;
                // A null chapter list becomes an empty array, so HasSaga and GetSagaValue never
                // see null.
                _sagaValue = sagaValue ?? new int[0];
            }

            public TextType GetTextType()
            {
                return _type;
            }

            public string GetText()
            {
                return _text;
            }

            public int[] GetSagaValue()
            {
                return _sagaValue;
            }

            /// <summary>
            /// Chapters are stored 1-based, as TryParseSaga records them, so HasSaga(1) asks about
            /// chapter I.
            /// </summary>
            public bool HasSaga(int sagaIndex)
            {
                return System.Array.IndexOf(_sagaValue, sagaIndex) >= 0;
            }
        }

        private static readonly string[] RomanNumbers = { "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X" };

        #region Localization keys

        /// <summary>
        /// The key stem of a card: "Card_" and the letters and digits of its title.
        /// </summary>
        public static string GenerateLocKey(string title)
        {
            // Only letters and digits are kept, so spaces and punctuation vanish: "Fire Ant, the
            // Bold" gives "Card_FireAnttheBold", and a null title gives just "Card_".
            StringBuilder key = new StringBuilder("Card_");
            if (title != null)
            {
                foreach (char c in title)
                {
                    if (char.IsLetterOrDigit(c))
                    {
                        key.Append(c);
                    }
                }
            }
            return key.ToString();
        }

        public static string GenerateLocKey(Card card)
        {
            return GenerateLocKey(card.Data.Title);
        }

        public static string GenerateLocKeyTitle(string title)
        {
            return GenerateLocKey(title) + "_Title";
        }

        public static string GenerateLocKeyDesc(string title)
        {
            return GenerateLocKey(title) + "_Desc";
        }

        /// <summary>
        /// The localized text of a key with its {0}, {1}... filled from the parameters, each
        /// localized first when localizeParams is set.
        /// </summary>
        public static string ParseLocalizationVariables(string locKey, List<string> parameters, bool localizeParams = true)
        {
            // Without parameters the text is returned untouched, so braces in it are never treated
            // as placeholders.
            string text = Localization.GetString(locKey);
            if (parameters == null || parameters.Count == 0)
            {
                return text;
            }
            object[] values = new object[parameters.Count];
            for (int i = 0; i < parameters.Count; i++)
            {
                values[i] = localizeParams ? Localization.GetString(parameters[i]) : parameters[i];
            }
            // string.Format throws a FormatException when the text refers to a placeholder index
            // beyond the values given.
            return string.Format(text, values);
        }

        #endregion

        #region Card texts

        public static string GetTitleLocalized(this CardData card)
        {
            return Localization.GetString(GenerateLocKeyTitle(card.Title));
        }

        public static string GetTitleLocalized(Card card)
        {
            return GetTitleLocalized(card.Data);
        }

        public static string GetFullscreenTitleLocalized(CardData card)
        {
            return GetTitleLocalized(card);
        }

        public static string GetFullscreenTitleLocalized(Card card)
        {
            return GetTitleLocalized(card.Data);
        }

        public static string GetCardTitleHint(Card card)
        {
            // A null card gives an empty hint instead of an exception.
            return card != null ? GetTitleLocalized(card.Data) : string.Empty;
        }

        /// <summary>
        /// The card's description with its localization variables filled in.
        /// </summary>
        public static string GetDescriptionLocalized(this CardData card)
        {
            // The card's localization variables are inserted as they stand, since localizeParams
            // is false.
            return ParseLocalizationVariables(GenerateLocKeyDesc(card.Title), card.LocalizationVariables, false);
        }

        public static string GetDescriptionLocalized(Card card)
        {
            return GetDescriptionLocalized(card.Data);
        }

        public static string GetPopupCardDescription(Card card)
        {
            return GetDescriptionLocalized(card.Data);
        }

        public static TextData[] GetDescriptionLocalizedAdvanced(CardData card)
        {
            return GetDescriptionLocalizedAdvanced(GetDescriptionLocalized(card));
        }

        /// <summary>
        /// Splits a description into its lines: "I, II — text" is a saga chapter, "+1: text",
        /// "-2: text" and "0: text" are planeswalker abilities, any other line is passive.
        /// </summary>
        public static TextData[] GetDescriptionLocalizedAdvanced(string description)
        {
            List<TextData> result = new List<TextData>();
            if (string.IsNullOrEmpty(description))
            {
                return result.ToArray();
            }
            // Each line is trimmed, so "\r\n" endings and blank lines do no harm.
            foreach (string rawLine in description.Split('\n'))
            {
                string line = rawLine.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                int[] saga;
                string sagaText;
                // Saga is tried first: "I, II — Draw a card." gives chapters [1, 2] and the text
                // "Draw a card.".
                if (TryParseSaga(line, out saga, out sagaText))
                {
                    result.Add(new TextData(TextType.Saga, sagaText, saga));
                    continue;
                }
                int colon = line.IndexOf(':');
                int cost;
                // The Unicode minus sign becomes '-' so int.TryParse can read it: "−2: Destroy"
                // parses as -2, so it becomes AbilityMinus with the text "Destroy", while "+1: …"
                // is AbilityPlus and "0: …" is AbilityNeutral.
                if (colon > 0 && int.TryParse(line.Substring(0, colon).Replace('\u2212', '-'), out cost))
                {
                    TextType type = cost > 0 ? TextType.AbilityPlus : cost < 0 ? TextType.AbilityMinus : TextType.AbilityNeutral;
                    result.Add(new TextData(type, line.Substring(colon + 1).Trim(), null));
                    continue;
                }
                // A line with no colon, or with something other than a number before it, is kept
                // whole as passive text.
                result.Add(new TextData(TextType.AbilityPassive, line, null));
            }
            return result.ToArray();
        }

        private static bool TryParseSaga(string line, out int[] values, out string text)
        {
            values = null;
            text = null;
            // The first em dash or hyphen ends the chapter list; a dash at the very start, as in
            // "-2: …", or no dash at all fails at once, so the line is then tried as an ability.
            int dash = line.IndexOfAny(new[] { '\u2014', '-' });
            if (dash <= 0)
            {
                return false;
            }
            List<int> chapters = new List<int>();
            foreach (string part in line.Substring(0, dash).Split(','))
            {
                // Every comma-separated part must be a numeral in the table; one unknown part,
                // such as "Flying" in "Flying - …", means the whole line is not a saga.
                int index = Array.IndexOf(RomanNumbers, part.Trim());
                if (index < 0)
                {
                    return false;
                }
                chapters.Add(index + 1);
            }
            values = chapters.ToArray();
            text = line.Substring(dash + 1).Trim();
            return true;
        }

        /// <summary>
        /// The numbers as Roman numerals joined by the separator, e.g. "I,II".
        /// </summary>
        public static string DecimalArrayToRomanNumber(string separator, int[] values)
        {
            List<string> numbers = new List<string>();
            foreach (int value in values)
            {
                // Values outside 1 to 10 are written as decimal digits: [2, 11] with "," gives
                // "II,11".
                numbers.Add(value >= 1 && value <= RomanNumbers.Length ? RomanNumbers[value - 1] : value.ToString());
            }
            return string.Join(separator, numbers.ToArray());
        }

        public static string GetAbilityTitleLocalized(PlaneswalkerAbilityData ability)
        {
            return Localization.GetString(ability.TitleKey);
        }

        public static string GetAbilityDescLocalized(PlaneswalkerAbilityData ability)
        {
            return Localization.GetString(ability.DescriptionKey);
        }

        #endregion

        #region Rule text

        /// <summary>
        /// The descriptions of the conditions, as their resolvers word them, joined by "and".
        /// </summary>
        public static string GetConditions(CardData card, List<ConditionData> conditions)
        {
            List<string> parts = new List<string>();
            if (conditions != null)
            {
                foreach (ConditionData condition in conditions)
                {
                    parts.Add(ConditionRunner.GetDescription(card, condition));
                }
            }
            // A null or empty list gives an empty string; three conditions read "A and B and C".
            return string.Join(" and ", parts.ToArray());
        }

        /// <summary>
        /// A comparison in words: "2", "more than 2", "2 or more", "2 to 4"... With
        /// withComparison unset only the number is given.
        /// </summary>
        public static string GetComparisonValue(ComparisonValue value, bool withComparison = true)
        {
            if (value == null)
            {
                return string.Empty;
            }
            // With withComparison false the comparison type is ignored, so a Range shows only its
            // lower value.
            if (!withComparison)
            {
                return value.Value.ToString();
            }
            switch (value.ComparisonType)
            {
            case ComparisonType.Equal:
                return value.Value.ToString();
            case ComparisonType.Greater:
                return string.Format("more than {0}", value.Value);
            case ComparisonType.GreaterEqual:
                return string.Format("{0} or more", value.Value);
            case ComparisonType.Less:
                return string.Format("less than {0}", value.Value);
            case ComparisonType.LessEqual:
                return string.Format("{0} or less", value.Value);
            case ComparisonType.Range:
                return string.Format("{0} to {1}", value.Value, value.Max);
            case ComparisonType.DifferenceGreaterEqual:
                return string.Format("{0} more", value.Value);
            default:
                // Any comparison type not listed above reads as "any".
                return "any";
            }
        }

        /// <summary>
        /// The items in lower case, joined with commas and the operator's word before the last
        /// ("or", "and"; "not" before the whole list for Non).
        /// </summary>
        public static string GetCollection<T>(List<T> items, bool plural = false, BooleanOperator booleanOperator = BooleanOperator.Or)
        {
            if (items == null || items.Count == 0)
            {
                return string.Empty;
            }
            List<string> words = new List<string>();
            foreach (T item in items)
            {
                // Each item is its ToString in lower case, with "s" appended when plural is set.
                words.Add(item.ToString().ToLower() + (plural ? "s" : string.Empty));
            }
            string last = words[words.Count - 1];
            // For example, [Red, Green, Blue] with Or gives "red, green or blue"; with Non it
            // gives "not red, green or blue", since Non takes the "or" joiner and adds "not" in
            // front.
            string text = words.Count == 1 ? last
                : string.Join(", ", words.GetRange(0, words.Count - 1).ToArray()) + (booleanOperator == BooleanOperator.And ? " and " : " or ") + last;
            return booleanOperator == BooleanOperator.Non ? "not " + text : text;
        }

        public static string GetSubject(FilterData filter)
        {
            return GetSubject(filter, string.Empty, "card", false);
        }

        public static string GetSubject(FilterData filter, string noun, bool plural = false)
        {
            return GetSubject(filter, string.Empty, noun, plural);
        }

        /// <summary>
        /// What a filter picks, in words: the colours, types and sub types before the noun, then who
        /// controls it and where it is, e.g. "a red creature card you control in your hand".
        /// </summary>
        public static string GetSubject(FilterData filter, string verb, string noun, bool plural)
        {
            StringBuilder sb = new StringBuilder();
            // Plural subjects take no article: "red creature cards" rather than "a red creature
            // card".
            sb.Append(plural ? string.Empty : "a ");
            if (filter != null)
            {
                if (filter.ManaColorFilter != null)
                {
                    // AppendWord adds a trailing space only for non-empty words, so a filter with
                    // no items leaves no extra space before the noun.
                    AppendWord(sb, GetCollection(filter.ManaColorFilter.ManaColors, false, filter.ManaColorFilter.Operator));
                }
                if (filter.CardTypeFilter != null)
                {
                    AppendWord(sb, GetCollection(filter.CardTypeFilter.CardTypes, false, filter.CardTypeFilter.Operator));
                }
                if (filter.CardSubTypeFilter != null)
                {
                    AppendWord(sb, GetCollection(filter.CardSubTypeFilter.CardSubTypes, false, filter.CardSubTypeFilter.Operator));
                }
            }
            sb.Append(noun).Append(plural ? "s" : string.Empty);
            if (filter != null)
            {
                // Control and location phrases are added only for the values listed; any other
                // value adds nothing.
                switch (filter.ControlType)
                {
                case ControlType.Control:
                    sb.Append(" you control");
                    break;
                case ControlType.DontControl:
                    sb.Append(" an opponent controls");
                    break;
                }
                switch (filter.LocationType)
                {
                case LocationType.Hand:
                    sb.Append(" in hand");
                    break;
                case LocationType.Battlefield:
                    sb.Append(" on the battlefield");
                    break;
                case LocationType.Graveyard:
                    sb.Append(" in the graveyard");
                    break;
                case LocationType.Library:
                    sb.Append(" in the library");
                    break;
                case LocationType.Exile:
                    sb.Append(" in exile");
                    break;
                }
            }
            // The verb is put in front as given, with no space added, so GetSubject(null, "destroy
            // ", "creature", false) gives "destroy a creature".
            return verb + sb;
        }

        private static void AppendWord(StringBuilder sb, string word)
        {
            if (!string.IsNullOrEmpty(word))
            {
                sb.Append(word).Append(' ');
            }
        }

        #endregion
    }
}
