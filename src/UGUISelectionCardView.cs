/*
 * On Start, reads the card stored on the sibling UISelectionListItem and shows its title. The text
 * and background colours come from the card's mana data, and the count label is hidden.
 */
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Model;

using UnityEngine;
using UnityEngine.UI;

using Lorrorio.UI;


public class UGUISelectionCardView : MonoBehaviour
{
    [SerializeField]
    Text _name;
    [SerializeField]
    Text _count;
    [SerializeField]
    Image _background;

    CollectionCard _card;

    void Start()
    {
        object data = GetComponent<UISelectionListItem>().data;
        // The item data must be a CollectionCard for the lines below to read its mana data and
        // title.
        _card = data as CollectionCard;

        ManaData color = _card.ManaData;
        CardData cardData = _card.Data;

        _name.text = cardData.Title;
        _name.color = ManaUtilities.GetCardTextColor(color);
        _count.enabled = false;
        _background.color = ManaUtilities.GetCardColor(color);
    }
}
