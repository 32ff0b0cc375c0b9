/*
 * Filters planeswalkers or decks in place by a case-insensitive name search, selected mana colors
 * and a series list. Decks are also filtered by completion state and by theme versus custom. The
 * copying overloads leave the caller's list intact. Each test removes an entry as soon as it
 * fails, and a deck's color and series tests use its planeswalker's data.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PwDeckFilter
{
    /// <summary>
    /// A color counts as selected when its component is greater than zero.
    /// </summary>
    public ManaData Colors { get; set; }

    public string Search { get; set; }
    public List<SeriesType> Series { get; set; }

    public bool IsTheme { get; set; }
    public bool IsCustom { get; set; }
    public bool IsComplete { get; set; }
    public bool IsIncomplete { get; set; }

    public PwDeckFilter()
    {
        Colors = new ManaData();
        Search = null;
        Series = new List<SeriesType>();
    }

    public List<Planeswalker> Apply(List<Planeswalker> planeswalkers)
    {
        // The list is copied, so only the returned list is filtered.
        List<Planeswalker> filtered = new List<Planeswalker>(planeswalkers);
        Apply(ref filtered);
        return filtered;
    }

    public void Apply(ref List<Planeswalker> planeswalkers)
    {
        // The search text is lowercased once, and each name is lowercased for a substring match.
        string lowerSearch = string.IsNullOrEmpty(Search) ? string.Empty : Search.ToLower();
        // Walking backwards lets RemoveAt run without shifting entries that have not been visited
        // yet.
        for (int i = planeswalkers.Count - 1; i >= 0; --i)
        {
            Planeswalker planeswalker = planeswalkers[i];
            if (!string.IsNullOrEmpty(Search) && !planeswalker.LocalizedName.ToLower().Contains(lowerSearch))
            {
                planeswalkers.RemoveAt(i);
                continue;
            }
            // Colors are combined with OR: one selected color that the planeswalker has keeps it.
            // If no color is selected, remove stays true and every entry is dropped.
            bool remove = true;
            if (Colors.Black > 0 && planeswalker.Data.Mana.Black > 0) { remove = false; }
            if (Colors.White > 0 && planeswalker.Data.Mana.White > 0) { remove = false; }
            if (Colors.Blue > 0 && planeswalker.Data.Mana.Blue > 0) { remove = false; }
            if (Colors.Red > 0 && planeswalker.Data.Mana.Red > 0) { remove = false; }
            if (Colors.Green > 0 && planeswalker.Data.Mana.Green > 0) { remove = false; }
            // Colorless is tested with HasColor here, while the deck filter uses
            // ManaUtilities.IsColorless.
            if (Colors.Colorless > 0 && planeswalker.Data.Mana.HasColor(ManaColor.Colorless)) { remove = false; }
            if (remove)
            {
                planeswalkers.RemoveAt(i);
                continue;
            }
            // An empty Series list means series are not filtered. Otherwise the planeswalker's
            // series must equal one entry.
            if (Series.Count > 0)
            {
                remove = true;
                for (int j = 0; j < Series.Count; ++j)
                {
                    if (Series[j] == planeswalker.Data.Series)
                    {
                        remove = false;
                        break;
                    }
                }
                if (remove)
                {
                    planeswalkers.RemoveAt(i);
                    continue;
                }
            }
        }
    }

    public List<Deck> Apply(List<Deck> decks)
    {
        List<Deck> filtered = new List<Deck>(decks);
        Apply(ref filtered);
        return filtered;
    }

    public void Apply(ref List<Deck> decks)
    {
        string lowerSearch = string.IsNullOrEmpty(Search) ? string.Empty : Search.ToLower();
        for (int i = decks.Count - 1; i >= 0; --i)
        {
            Deck deck = decks[i];
            if (!string.IsNullOrEmpty(Search) && !deck.LocalizedName.ToLower().Contains(lowerSearch))
            {
                decks.RemoveAt(i);
                continue;
            }
            // The color and series tests below use this planeswalker's data, not the deck's own
            // data.
            Planeswalker planeswalker = deck.GetPlaneswalker();
            
            // Completion filters only when exactly one flag is set. With both flags true or both
            // false, every deck passes this step.
            if(IsComplete != IsIncomplete)
            {
                if (IsComplete && !deck.IsCompleted)
                {
                    decks.RemoveAt(i);
                    continue;
                }
                else if(IsIncomplete && deck.IsCompleted)
                {
                    decks.RemoveAt(i);
                    continue;
                }
            }
            // This follows the same rule: setting both IsTheme and IsCustom, or neither, keeps
            // every deck.
            if ( IsTheme != IsCustom )
            {
                if (IsTheme && !deck.IsThemeDeck )
                {
                    decks.RemoveAt(i);
                    continue;
                }
                else if (IsCustom && deck.IsThemeDeck)
                {
                    decks.RemoveAt(i);
                    continue;
                }
            }
            // A deck is kept if its planeswalker has any selected color. Colorless counts as
            // matching when ManaUtilities.IsColorless reports the mana as colorless.
            bool remove = true;
            if (Colors.Colorless > 0 && ManaUtilities.IsColorless(planeswalker.Data.Mana)) { remove = false; }
            if (Colors.Black > 0 && planeswalker.Data.Mana.Black > 0) { remove = false; }
            if (Colors.White > 0 && planeswalker.Data.Mana.White > 0) { remove = false; }
            if (Colors.Blue > 0 && planeswalker.Data.Mana.Blue > 0) { remove = false; }
            if (Colors.Red > 0 && planeswalker.Data.Mana.Red > 0) { remove = false; }
            if (Colors.Green > 0 && planeswalker.Data.Mana.Green > 0) { remove = false; }
            if (remove)
            {
                decks.RemoveAt(i);
                continue;
            }
            if (Series.Count > 0)
            {
                remove = true;
                for (int j = 0; j < Series.Count; ++j)
                {
                    if (Series[j] == planeswalker.Data.Series)
                    {
                        remove = false;
                        break;
                    }
                }
                if (remove)
                {
                    decks.RemoveAt(i);
                    continue;
                }
            }
        }
    }
}
