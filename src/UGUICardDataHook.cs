/*
 * Fills a card's name, name colour, converted mana cost, power/toughness and type icon from an
 * entity's mana, card and stats components. The mana and card components are dereferenced
 * unconditionally, while stats may be absent.
 */
using PRIDEREN.Data;
using UnityEngine;
using UnityEngine.UI;

public class UGUICardDataHook : MonoBehaviour
{
	[SerializeField]
	GameObject _stats;
	[SerializeField]
	Text _cardName;
	[SerializeField]
	Text _power;
	[SerializeField]
	Text _toughness;
	[SerializeField]
	Text _manaCost;
	[SerializeField]
	Image _type;

	public void HookData( PRIDEREN.Data.Entity data )
	{
		var manaComponent = data.GetComponent<ManaData>();
		var cardData = data.GetComponent<CardData>();
		var statsData = data.GetComponent<StatsData>();

		_cardName.text = PRIDEREN.Model.DescriptionGenerator.GetTitleLocalized( cardData );
		_cardName.color = ManaUtilities.GetCardTextColor( manaComponent );

		var cmc = manaComponent.GetCMC();
		_manaCost.text = cmc.ToString();

		// Stats show only for creatures with nonzero toughness. A creature with toughness 0, or a
		// non-creature with stats, has the stats object hidden.
		if ( statsData != null && statsData.Toughness != 0 && cardData.Types.Contains( CardType.Creature ) )
		{
			_stats.SetActive( true );
			_power.text = statsData.Power.ToString();
			_toughness.text = statsData.Toughness.ToString();
		}
		else
		{
			_stats.SetActive( false );
		}

		_type.sprite = IconFactory.Instance.GetCardTypeIcon( cardData.Types, cardData.Rarity );
		// Masterpiece cards keep the icon untinted; other rarities use the rarity colour.
		_type.color = cardData.Rarity == Rarity.Masterpiece ? Color.white : IconFactory.Instance.GetRarityColor( cardData.Rarity );
	}
}
