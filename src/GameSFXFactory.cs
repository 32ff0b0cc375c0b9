/*
 * Turns game events such as gem matches, card casts, damage, mana fills, planeswalker abilities,
 * screen transitions and level-ups into sounds played through MasterAudio. Most public methods
 * pass one stored sound group name to MasterAudio.PlaySound. A few first pick a name from an
 * index, a gem type, a mythic flag or a damage amount compared against two thresholds. The only
 * fields are these names and the two thresholds, and no method changes them, so the methods can be
 * called in any order. The one exception is the level-up score loop: a call with true starts it
 * and a later call with false pauses it.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using PRIDEREN.Model;
using Lorrorio.Core;

public class GameSFXFactory : SingletonBehaviour<GameSFXFactory> {
	/// <summary>
	/// Each string is passed unchanged as a MasterAudio sound group name, so it must match a group
	/// configured for MasterAudio exactly, including case and spaces, for the matching method to
	/// play anything.
	/// </summary>
	private string _matchSingle = "Sfx_Match_Gems_Lyr_2_Impact";
	private string _match4 = "Sfx_Match_4_Gems_Row";
	private string _matchSwapSingle = "Sfx_Match_Gems_Lyr_1";
	private string _cascade = "Sfx_Gems_Cascade";
	private string _manaFillRed = "Sfx_Fill_Cards_Mana_Red";
	private string _manaFillBlue = "Sfx_Fill_Cards_Mana_Blue";
	private string _manaFillGreen = "Sfx_Fill_Cards_Mana_Green";
	private string _manaFillWhite = "Sfx_Fill_Cards_Mana_White";
	private string _manaFillBlack = "Sfx_Fill_Cards_Mana_Black";
	private string _manaFillPlaneswalker = "Sfx_Fill_PW_Mana";
	private string _creatureDie = "Sfx_Creatures_Attack_Dies";
	private string _castSpell = "Sfx_Cast_Cards _Spell";
	private string _castMythic = "Sfx_Cast_Cards_Mythical";
	private string _drawCard = "Sfx_Draw_Card";
	private string _damageLow = "Sfx_Direct_Damage_Low";
	private string _damageMedium = "Sfx_Direct_Damage_Med";
	private string _damageHigh = "Sfx_Direct_Damage_High";
	private string _castReinforce = "SFX_Reinforce";
	private string _castCreature = "Sfx_Cast_Cards_Creatures";
	private string _vsScreen = "Sfx_VS_Screen";
	private string _winLoseScreen = "SFX_Win_And_Lose";
	private string _activatedAbilityGem = "Sfx_Activated_Abilities_On_Gems";
    private string _planeswalkerAbilityLow = "Sfx_Trigger_PW_Abilities_Low";
    private string _planeswalkerAbilityMedium = "Sfx_Trigger_PW_Abilities_Med";
    private string _planeswalkerAbilityHigh = "Sfx_Trigger_PW_Abilities_High";
    private string _planeswalkerReadyAbilityLow = "Sfx_Activated_PW_Abilities_High";
    private string _planeswalkerReadyAbilityMedium = "Sfx_Activated_PW_Abilities_Med";
    private string _planeswalkerReadyAbilityHigh = "Sfx_Activated_PW_Abilities_High";
    private string _healDamage = "Sfx_Fake_Heal";
	private string _creatureAttack = "Sfx_Creatures_Attack_One_shot";
	private string m_pEnragedRoar = "Sfx_Evergreen_Activated_Enrage";
	private string _addLoseEvergreen = "Sfx_Evergreen_Add_Lose_Ability";
    private string _reclaim = "SFX_Replace_Creature";
    private string _nameTurn = "Sfx_Name_Turn";
    private string _deathtouch = "Sfx_Fake_Death_Touch_Death";
    private string _disable = "Sfx_Disable_Summoning_Sickness";
    private string _zoomIn = "Sfx_Activated_Cards_Zoom_In";
    private string _zoomOut = "Sfx_Activated_Cards_Zoom_Out";
    private string _hexproof = "Sfx_Seq Hexproof";
    private string _endCountdown = "Sfx_Churchbell";
    private string m_sPlayerLevelUp = "Sfx_PlayerLevel_Up";
    private string m_sLevelUpScoreLoop = "Sfx_PW_Level_Up_Menu_Score_loop";
    /// <summary>
    /// These thresholds split damage into three bands for PlayDamage. Because both checks use
    /// strict less-than, 0 to 4 is low, 5 to 9 is medium and 10 or more is high, and each threshold
    /// value itself falls into the higher band.
    /// </summary>
    private int _damageMediumTreshold = 5;
	private int _damageHighTreshold = 10;

    public void PlayHexproof()
    {
        MasterAudio.PlaySound(_hexproof);
    }

    public void PlayZoomIn()
    {
        MasterAudio.PlaySound(_zoomIn);
    }

    public void PlayZoomOut()
    {
        MasterAudio.PlaySound(_zoomOut);
    }

    public void PlayEndCountdown()
    {
        MasterAudio.PlaySound(_endCountdown);
    }

    public void PlayDeathtouch()
    {
        MasterAudio.PlaySound(_deathtouch);
    }

    public void PlayDisable()
    {
        MasterAudio.PlaySound(_disable);
    }

    public void PlayTurn()
    {
        MasterAudio.PlaySound(_nameTurn);
    }

    public void PlayReclaim()
    {
        MasterAudio.PlaySound(_reclaim);
    }

	public void PlayAddLoseEvergreen () {
		MasterAudio.PlaySound(_addLoseEvergreen);
	}

	public void PlayCreatureAttack () {
		MasterAudio.PlaySound(_creatureAttack);
	}

	public void PlayEnragedRoar () {
		MasterAudio.PlaySound(m_pEnragedRoar);
	}
	
	/// <summary>
	/// The index selects a tier: 0 is low, 1 is medium and 2 is high. Any other value, including a
	/// negative one, falls to the default case and plays nothing, with no error.
	/// </summary>
	public void PlayPlaneswalkerAbility(int index){
        switch (index)
        {
            case 0:
                MasterAudio.PlaySound(_planeswalkerAbilityLow);
                break;
            case 1:
                MasterAudio.PlaySound(_planeswalkerAbilityMedium);
                break;
            case 2:
                MasterAudio.PlaySound(_planeswalkerAbilityHigh);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// This uses the same 0, 1, 2 tier mapping as PlayPlaneswalkerAbility but with the
    /// ready-ability names, and it also ignores out-of-range indexes.
    /// </summary>
    public void PlayPlaneswalkerAbilityReady (int index) {
        switch (index)
        {
            case 0:
                MasterAudio.PlaySound(_planeswalkerReadyAbilityLow);
                break;
            case 1:
                MasterAudio.PlaySound(_planeswalkerReadyAbilityMedium);
                break;
            case 2:
                MasterAudio.PlaySound(_planeswalkerReadyAbilityHigh);
                break;
            default:
                break;
        }
    }

    public void PlayActivatedAbilityGem(){
        MasterAudio.PlaySound(_activatedAbilityGem);
    }

    public void PlayWinLoseScreen(){
        MasterAudio.PlaySound(_winLoseScreen);
    }

    public void PlayVSScreen(){
        MasterAudio.PlaySound(_vsScreen);
    }

    public void PlayHeal(){
		MasterAudio.PlaySound(_healDamage);
	}

    /// <summary>
    /// For example, an amount of 7 fails 7 &lt; 5 and passes 7 &lt; 10, so the medium sound plays.
    /// Zero and negative amounts take the first branch and play the low sound.
    /// </summary>
    public void PlayDamage(int amount){
		if (amount < _damageMediumTreshold) {
			MasterAudio.PlaySound(_damageLow);
		} else if (amount < _damageHighTreshold) {
			MasterAudio.PlaySound(_damageMedium);
		} else {
			MasterAudio.PlaySound(_damageHigh);
		}
	}

    public void PlayDrawCard()
    {
        MasterAudio.PlaySound(_drawCard);
	}

	/// <summary>
	/// When isMythic is true, the shared mythic cast name replaces the spell sound.
	/// PlayCastCreature uses that same name, so mythic spells and mythic creatures play the same
	/// sound.
	/// </summary>
	public void PlayCastSpell (bool isMythic = false) {
		MasterAudio.PlaySound(isMythic ? _castMythic : _castSpell);
	}

	/// <summary>
	/// With the default false, this plays the ordinary creature cast sound. With true, it plays the
	/// mythic sound shared with PlayCastSpell.
	/// </summary>
	public void PlayCastCreature (bool isMythic = false) {
		MasterAudio.PlaySound(isMythic ? _castMythic : _castCreature);
	}

	public void PlayCastReinforce () {
		MasterAudio.PlaySound(_castReinforce);
	}

    public void PlayCreatureDie()
    {
        MasterAudio.PlaySound(_creatureDie);
    }

    public void PlayMatch(){
		MasterAudio.PlaySound(_matchSingle);
    }

    public void PlayMatch4()
    {
        MasterAudio.PlaySound(_match4);
    }

    public void PlaySwap(){
		MasterAudio.PlaySound(_matchSwapSingle);
    }

    public void PlayCascade(){
		MasterAudio.PlaySound(_cascade);
    }

    /// <summary>
    /// Each colored gem plays its own fill sound. Colorless and Planeswalker both go to the
    /// planeswalker fill, and any other GemType value plays nothing.
    /// </summary>
    public void PlayManaTrail(GemType type)
    {
        switch (type)
        {
            case GemType.White:
                CreateManaWhite();
                break;
            case GemType.Blue:
                CreateManaBlue();
                break;
            case GemType.Black:
                CreateManaBlack();
                break;
            case GemType.Green:
                CreateManaGreen();
                break;
            case GemType.Red:
                CreateManaRed();
                break;
            case GemType.Colorless:
                CreateManaPlaneswalker();
                break;
            case GemType.Planeswalker:
                CreateManaPlaneswalker();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// These CreateMana methods only play a sound, and nothing is instantiated. They are public, so
    /// callers can play one color's fill directly without going through PlayManaTrail.
    /// </summary>
    public void CreateManaRed()
    {
        MasterAudio.PlaySound(_manaFillRed);
    }

    public void CreateManaBlue()
    {
        MasterAudio.PlaySound(_manaFillBlue);
    }

    public void CreateManaGreen()
    {
        MasterAudio.PlaySound(_manaFillGreen);
    }

    public void CreateManaWhite()
    {
        MasterAudio.PlaySound(_manaFillWhite);
    }

    public void CreateManaBlack()
    {
        MasterAudio.PlaySound(_manaFillBlack);
    }

    public void CreateManaPlaneswalker()
    {
        MasterAudio.PlaySound(_manaFillPlaneswalker);
    }

    public void PlayPlayerLevelUp()
    {
        MasterAudio.PlaySound(m_sPlayerLevelUp);
    }

    /// <summary>
    /// The loop's sound group name is used both to play it and to pause it, so a single field
    /// controls both directions. Callers must pass false to silence the loop, because nothing else
    /// in this class stops it.
    /// </summary>
    public void SetLevelUpScoreLoopPlaying(bool bPlay)
    {
        if(bPlay)
        {
            MasterAudio.PlaySound(m_sLevelUpScoreLoop);
        }
        else
        {
           // This pauses the group rather than stopping it, so the loop is suspended instead of
           // ended. The next call with true goes through PlaySound again instead of resuming the
           // paused playback.
           MasterAudio.PauseSoundGroup(m_sLevelUpScoreLoop);
        }
    }
}
