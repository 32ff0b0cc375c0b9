/*
 * Plays named MasterAudio sounds for opening a booster and revealing cards, choosing the reveal
 * sound by rarity.
 */
using DarkTonic.MasterAudio;
using Lorrorio.Core;
using PRIDEREN.Data;
using UnityEngine;

public class VaultSFXFactory : SingletonBehaviour<VaultSFXFactory>
{
    /// <summary>
    /// The event names are stored as plain fields, so each must match a sound name known to
    /// MasterAudio.
    /// </summary>
    string _playRevealCommon    = "Sfx_Reveal_Card_1";
    string _playRevealUncommon  = "Sfx_Reveal_Card_Uncommun";
    string _playRevealRare      = "Sfx_Reveal_Card_Rare";
    string _playRevealMythical  = "Sfx_Reveal_Card_Mythical";
    string _openBooster         = "Sfx_opening";

    public void PlayOpenBooster()
    {
        MasterAudio.PlaySound(_openBooster);
    }

    /// <summary>
    /// Common, Uncommon and Rare each have their own sound. Mythic and Masterpiece share the
    /// mythical sound, and any other rarity value plays nothing.
    /// </summary>
    public void RevealCard(Rarity rarity)
    {
        switch (rarity)
        {
            case Rarity.Common:
                MasterAudio.PlaySound(_playRevealCommon);
                break;
            case Rarity.Uncommon:
                MasterAudio.PlaySound(_playRevealUncommon);
                break;
            case Rarity.Rare:
                MasterAudio.PlaySound(_playRevealRare);
                break;
            case Rarity.Mythic:
                MasterAudio.PlaySound(_playRevealMythical);
                break;
            case Rarity.Masterpiece:
                MasterAudio.PlaySound(_playRevealMythical);
                break;
        }
    }

    /// <summary>
    /// Dismissing a revealed card replays the booster-opening sound.
    /// </summary>
    public void RevealDismissCard()
    {
        MasterAudio.PlaySound(_openBooster);
    }
}
