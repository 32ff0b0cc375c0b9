/*
 * Lists card names by scanning ResourcePaths.Cards for "*.cardDB" files and dropping folder and
 * extension, e.g. ".../Bear.cardDB" gives "Bear".
 */
using Export;
using PRIDEREN;
using PRIDEREN.Data;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CollectionSerializer
{
    public CollectionSerializer()
    {

    }

	public static List<string> GetCardList()
	{
		List<string> cardsList = new List<string>();

		var cards = Directory.GetFiles(PRIDEREN.ResourcePaths.Cards, "*" + CardSerializer.FileExtension);
		for ( int i = 0; i < cards.Length; ++i )
		{
            cardsList.Add(System.IO.Path.GetFileNameWithoutExtension(cards[i]));
		}
        return cardsList;
	}
}
