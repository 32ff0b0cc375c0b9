/*
 * Plays the versus screen for a player and an opponent. It greets both with formatted usernames,
 * places each side's mana, sets the planeswalker art and names, then runs the VS animation. Each
 * view step is yielded in turn, so the caller waits until the whole sequence has finished.
 * Afterwards the view is hidden unless end results are shown and the encounter skips its result
 * screen; in that case the view stays visible. Without a view assigned, the coroutine does
 * nothing.
 */
using System.Collections;
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;
using UnityEngine;

namespace PRIDEREN.Controller
{
public class VSScreenController : MonoBehaviour
{
  [SerializeField]
  private VSScreenView _vsView;

  public IEnumerator DoShowVSScreen(
    PlayerController player,
    PlayerController opponent,
    bool showEndResults,
    bool winner)
  {
    if (this._vsView != null)
    {
      this._vsView.Show(true);
      string playerUserName = string.Empty;
      // A username is formatted with the localized "as" string only when it is non-empty;
      // otherwise an empty label is passed.
      if (!string.IsNullOrEmpty(player.Player.Username))
        playerUserName = string.Format(Localization.GetString("GameScene_Username_as"), player.Player.Username);
      string opponentUserName = string.Empty;
      if (!string.IsNullOrEmpty(opponent.Player.Username))
        opponentUserName = string.Format(Localization.GetString("GameScene_Username_as"), opponent.Player.Username);
      EncounterSpecialRuleData staticPlaneswalker = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.StaticPlaneswalker);
      Planeswalker planeswalker = player.Player.Planeswalker;
      Planeswalker oppentPlaneswalker = opponent.Player.Planeswalker;
      this._vsView.InstantiateMana(planeswalker.Data.Mana, true);
      this._vsView.InstantiateMana(oppentPlaneswalker.Data.Mana, false);
      // With a StaticPlaneswalker rule whose Player flag is set, the player's label uses the
      // player's Name instead of the planeswalker's. The opponent always uses the opponent
      // player's Name.
      if (staticPlaneswalker == null || !staticPlaneswalker.Player)
        yield return this.StartCoroutine(this._vsView.SetPlaneswalker(planeswalker.Art.ArtId, planeswalker.Name, oppentPlaneswalker.Art.ArtId, opponent.Player.Name, playerUserName, opponentUserName, planeswalker.Data.Series, oppentPlaneswalker.Data.Series));
      else
        yield return this.StartCoroutine(this._vsView.SetPlaneswalker(planeswalker.Art.ArtId, player.Player.Name, oppentPlaneswalker.Art.ArtId, opponent.Player.Name, playerUserName, opponentUserName, planeswalker.Data.Series, oppentPlaneswalker.Data.Series));
      yield return this.StartCoroutine(this._vsView.DoAnimateVSScreen(showEndResults, winner));
      if (!ApplicationContextProxy.Encounter.SkipResultScreen || !showEndResults)
        this._vsView.Show(false);
    }
  }
}
}
