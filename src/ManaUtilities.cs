/*
 * Maps mana data and mana color flags to display colors, color names, letter codes and filter
 * results for cards. Two input forms are handled: ManaData, whose per-color counts mark a color as
 * present when above zero, and ManaColor values queried with IsSet. The methods are stateless and
 * independent, reading only the static color fields declared at the top. They differ in the order
 * they test colors, which decides list order, and in whether an empty result falls back to
 * Colorless.
 */
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Data;
using UnityEngine;

public static class ManaUtilities
{
  /// <summary>
  /// The single-color lookups below compare against these with ==, so each must stay distinct from
  /// Colorless and Multicolor.
  /// </summary>
  public static readonly Color Black = new Color(0.4f, 0.2f, 0.8f);
  public static readonly Color Blue = new Color(0.15f, 0.58f, 0.84f);
  public static readonly Color Red = new Color(1f, 0.2f, 0.2f);
  public static readonly Color Green = new Color(0f, 0.8f, 0.2f);
  public static readonly Color White = new Color(0.96f, 0.9f, 0.69f);
  public static readonly Color Colorless = new Color(0.56f, 0.74f, 0.84f);
  public static readonly Color Multicolor = new Color(1f, 0.94f, 0.29f);

  // Text colors
  public static readonly Color BlackText = Color.white;
  /// <summary>
  /// Every text color is Color.white, so GetCardTextColor returns white whatever the cost.
  /// </summary>
  public static readonly Color BlueText = Color.white;
  public static readonly Color RedText = Color.white;
  public static readonly Color GreenText = Color.white;
  public static readonly Color WhiteText = Color.white;
  public static readonly Color ColorlessText = Color.white;
  public static readonly Color MulticolorText = Color.white;

  /// <summary>
  /// Returns one color for each list entry that has a given flag set, grouped White, Blue, Black,
  /// Red, Green regardless of input order. Example: [Red, an entry with White and Blue set] gives
  /// White, Blue, Red. Repeated flags across entries give repeated colors, and an empty list gives
  /// an empty result with no Colorless fallback.
  /// </summary>
  public static List<Color> GetCardColors(List<ManaColor> manaColors)
  {
    List<Color> cardColors = new List<Color>();

    // The use of a lot of loops below is to force a very specific order
    for( int i = 0; i < manaColors.Count; i++ )
    {
      if( manaColors[i].IsSet( ManaColor.White ) )
      {
        cardColors.Add( ManaUtilities.White );
      }
    }

    for( int i = 0; i < manaColors.Count; i++ )
    {
      if( manaColors[i].IsSet( ManaColor.Blue ) )
      {
        cardColors.Add( ManaUtilities.Blue );
      }
    }

    for( int i = 0; i < manaColors.Count; i++ )
    {
      if( manaColors[i].IsSet( ManaColor.Black ) )
      {
        cardColors.Add( ManaUtilities.Black );
      }
    }

    for( int i = 0; i < manaColors.Count; i++ )
    {
      if( manaColors[i].IsSet( ManaColor.Red ) )
      {
        cardColors.Add( ManaUtilities.Red );
      }
    }

    for( int i = 0; i < manaColors.Count; i++ )
    {
      if( manaColors[i].IsSet( ManaColor.Green ) )
      {
        cardColors.Add( ManaUtilities.Green );
      }
    }

    return cardColors;
  }

  /// <summary>
  /// Same White, Blue, Black, Red, Green order from counts above zero, but at most one entry per
  /// color, and a single Colorless entry when no colored count is positive; the Colorless count
  /// itself is ignored.
  /// </summary>
  public static List<Color> GetCardColors(ManaData color)
  {
    List<Color> cardColors = new List<Color>();

    if( color.White > 0 )
    {
      cardColors.Add( ManaUtilities.White );
    }

    if( color.Blue > 0 )
    {
      cardColors.Add( ManaUtilities.Blue );
    }

    if( color.Black > 0 )
    {
      cardColors.Add( ManaUtilities.Black );
    }

    if( color.Red > 0 )
    {
      cardColors.Add( ManaUtilities.Red );
    }

    if( color.Green > 0 )
    {
      cardColors.Add( ManaUtilities.Green );
    }

    if(cardColors.Count == 0)
    {
      cardColors.Add(ManaUtilities.Colorless);
    }

    return cardColors;
  }

  /// <summary>
  /// Collapses the flags to one color: the first set color found becomes the result and any further
  /// set color turns it into Multicolor. Black is tested first here. Example: Blue and Red set
  /// gives Blue after the Blue check, then Multicolor. No colored flag leaves Colorless.
  /// </summary>
  public static Color GetCardColor(ManaColor color)
  {
    Color cardColor = ManaUtilities.Colorless;
    if (color.IsSet(ManaColor.Black))
    {
      if (cardColor == ManaUtilities.Colorless)
      {
        cardColor = ManaUtilities.Black;
      }
      else
      {
        cardColor = ManaUtilities.Multicolor;
      }
    }
    if (color.IsSet(ManaColor.Blue))
    {
      if (cardColor == ManaUtilities.Colorless)
      {
        cardColor = ManaUtilities.Blue;
      }
      else
      {
        cardColor = ManaUtilities.Multicolor;
      }
    }
    if (color.IsSet(ManaColor.Red))
    {
      if (cardColor == ManaUtilities.Colorless)
      {
        cardColor = ManaUtilities.Red;
      }
      else
      {
        cardColor = ManaUtilities.Multicolor;
      }
    }
    if (color.IsSet(ManaColor.Green))
    {
      if (cardColor == ManaUtilities.Colorless)
      {
        cardColor = ManaUtilities.Green;
      }
      else
      {
        cardColor = ManaUtilities.Multicolor;
      }
    }
    if (color.IsSet(ManaColor.White))
    {
      if (cardColor == ManaUtilities.Colorless)
      {
        cardColor = ManaUtilities.White;
      }
      else
      {
        cardColor = ManaUtilities.Multicolor;
      }
    }

    return cardColor;
  }

  /// <summary>
  /// Same single-color collapse over counts above zero; Black can be assigned directly because it
  /// is tested while the result is still Colorless.
  /// </summary>
  public static Color GetCardColor(ManaData cost)
  {
    Color cardColor = ManaUtilities.Colorless;
    if (cost.Black > 0)
    {
      cardColor = ManaUtilities.Black;
    }
    if (cost.Blue > 0)
    {
      if (cardColor == ManaUtilities.Colorless)
      {
        cardColor = ManaUtilities.Blue;
      }
      else
      {
        cardColor = ManaUtilities.Multicolor;
      }
    }
    if (cost.Red > 0)
    {
      if (cardColor == ManaUtilities.Colorless)
      {
        cardColor = ManaUtilities.Red;
      }
      else
      {
        cardColor = ManaUtilities.Multicolor;
      }
    }
    if (cost.Green > 0)
    {
      if (cardColor == ManaUtilities.Colorless)
      {
        cardColor = ManaUtilities.Green;
      }
      else
      {
        cardColor = ManaUtilities.Multicolor;
      }
    }
    if (cost.White > 0)
    {
      if (cardColor == ManaUtilities.Colorless)
      {
        cardColor = ManaUtilities.White;
      }
      else
      {
        cardColor = ManaUtilities.Multicolor;
      }
    }

    return cardColor;
  }

  /// <summary>
  /// List form in Black, Blue, Red, Green, White order, unlike the White-first overload above;
  /// falls back to a single Colorless entry.
  /// </summary>
  public static List<Color> GetCardColorsFromManaData(ManaData pCost)
  {
    List<Color> cardColor = new List<Color>();
    if (pCost.Black > 0)
    {
      cardColor.Add(ManaUtilities.Black);
    }
    if (pCost.Blue > 0)
    {
      cardColor.Add(ManaUtilities.Blue);
    }
    if (pCost.Red > 0)
    {
      cardColor.Add(ManaUtilities.Red);
    }
    if (pCost.Green > 0)
    {
      cardColor.Add(ManaUtilities.Green);
    }
    if (pCost.White > 0)
    {
      cardColor.Add(ManaUtilities.White);
    }
    if (cardColor.Count <= 0)
    {
      cardColor.Add(ManaUtilities.Colorless);
    }

    return cardColor;
  }

  /// <summary>
  /// String counterpart of GetCardColor(ManaData): returns Colorless, one color name or Multicolor
  /// by the same rule. Example: Black 1 and White 2 gives Black, then Multicolor.
  /// </summary>
  public static string GetCardColorName(ManaData cost)
  {
    string cardColor = "Colorless";
    if (cost.Black > 0)
    {
      cardColor = "Black";
    }
    if (cost.Blue > 0)
    {
      if (cardColor == "Colorless")
      {
        cardColor = "Blue";
      }
      else
      {
        cardColor = "Multicolor";
      }
    }
    if (cost.Red > 0)
    {
      if (cardColor == "Colorless")
      {
        cardColor = "Red";
      }
      else
      {
        cardColor = "Multicolor";
      }
    }
    if (cost.Green > 0)
    {
      if (cardColor == "Colorless")
      {
        cardColor = "Green";
      }
      else
      {
        cardColor = "Multicolor";
      }
    }
    if (cost.White > 0)
    {
      if (cardColor == "Colorless")
      {
        cardColor = "White";
      }
      else
      {
        cardColor = "Multicolor";
      }
    }

    return cardColor;
  }

  /// <summary>
  /// Extension form of the same collapse as GetCardColor(ManaData), applied to the text colors.
  /// </summary>
  public static Color GetCardTextColor(this ManaData cost)
  {
    //this is the output color computed from the mana values of the input
    Color cardColor = ColorlessText;
    if (cost.Black > 0)
    {
      cardColor = BlackText;
    }
    if (cost.Blue > 0)
    {
      if (cardColor == ManaUtilities.ColorlessText)
      {
        cardColor = BlueText;
      }
      else
      {
        cardColor = ManaUtilities.MulticolorText;
      }
    }
    if (cost.Red > 0)
    {
      if (cardColor == ManaUtilities.ColorlessText)
      {
        cardColor = RedText;
      }
      else
      {
        cardColor = ManaUtilities.MulticolorText;
      }
    }
    if (cost.Green > 0)
    {
      if (cardColor == ManaUtilities.ColorlessText)
      {
        cardColor = GreenText;
      }
      else
      {
        cardColor = ManaUtilities.MulticolorText;
      }
    }
    if (cost.White > 0)
    {
      if (cardColor == ManaUtilities.ColorlessText)
      {
        cardColor = WhiteText;
      }
      else
      {
        cardColor = ManaUtilities.MulticolorText;
      }
    }

    return cardColor;
  }

        /// <summary>
        /// Extension summing all six per-color counts, Colorless included. Example: Colorless 2,
        /// Red 1 and Blue 1 gives 4.
        /// </summary>
        public static int GetCMC( this ManaData cost )
        {
            int result = 0;
            result += cost.Colorless;
            result += cost.Black;
            result += cost.Blue;
            result += cost.Green;
            result += cost.Red;
            result += cost.White;
            return result;
        }

        /// <summary>
        /// Adds Awaken and StoredMana to the GetCMC sum. Example: a cost of 4 with Awaken 2 and
        /// StoredMana 1 gives 7.
        /// </summary>
        public static int GetTotalManaAccumulated( ManaData cost )
        {
            int cmc = GetCMC( cost );

            int totalMana = cmc + cost.Awaken + cost.StoredMana;
            return totalMana;
        }

  /// <summary>
  /// Tokens never show a cost. A double-sided back shows it only when bDoNotForce is false and
  /// ForceShowMana is true; every other card shows it.
  /// </summary>
  public static bool IsManaCostDisplayed( CardData pCardData, bool bDoNotForce = false )
  {
    bool bDisplay = true;

    if( pCardData.Series == SeriesType.Tokens )
    {
      bDisplay = false;
    }
    else if( pCardData.TransformType == CardTransformType.DoubleSidedBack )
    {
      if( bDoNotForce )
      {
        bDisplay = false;
      }
      else if( pCardData.ForceShowMana )
      {
        bDisplay = true;
      }
      else
      {
        bDisplay = false;
      }
    }

    return bDisplay;
  }

  /// <summary>
  /// Matches a card's colors against requested colors. The card set holds each color with a count
  /// above zero, or just Colorless when there are none, so a colorless card matches a request for
  /// Colorless. Or needs any requested color present, And needs all of them, Non needs none; a null
  /// or empty request matches everything.
  /// </summary>
  public static bool CheckManaFilter( ManaData manaData, List<ManaColor> colors, BooleanOperator bOperator = BooleanOperator.Or )
  {
    List<ManaColor> cardColors = new List<ManaColor>();
    if (manaData.Green > 0)
          cardColors.Add( ManaColor.Green );
    if (manaData.Red > 0)
          cardColors.Add( ManaColor.Red );
    if (manaData.Blue > 0)
          cardColors.Add( ManaColor.Blue );
    if (manaData.Black > 0)
          cardColors.Add( ManaColor.Black );
    if (manaData.White > 0)
          cardColors.Add( ManaColor.White );

    if (cardColors.Count == 0)
      cardColors.Add( ManaColor.Colorless );

    // An operator value other than the three tested does nothing in the loop and reaches the final
    // true.
    if (colors != null && colors.Count > 0)
    {
      for (int i = 0; i < colors.Count; i++)
      {
        if (bOperator == BooleanOperator.Or)
        {
          if (cardColors.Contains( colors[i] ))
            return true;
        }
        else if (bOperator == BooleanOperator.And)
        {
          if (!cardColors.Contains( colors[i] ))
            return false;
        }
        else if (bOperator == BooleanOperator.Non)
        {
          if (cardColors.Contains( colors[i] ))
            return false;
        }
      }

      // The loop returns early on a decisive result, so reaching here means Or found no match
      // while And and Non found no conflict.
      if (bOperator == BooleanOperator.Or)
        return false;

      return true;
    }

    return true;
  }

  /// <summary>
  /// Only the five colored counts are checked; a cost of Colorless 3 with no colors still counts as
  /// colorless.
  /// </summary>
  public static bool IsColorless(ManaData cost)
  {
    return (cost.Black == 0 && 
      cost.Red == 0 && 
      cost.Green == 0 && 
      cost.Blue == 0 && 
      cost.White == 0);
  }

  /// <summary>
  /// White, Blue, Black, Red, Green order; returns an empty list rather than Colorless when no
  /// colored count is positive.
  /// </summary>
  public static List<ManaColor> GetCardManaColors(ManaData color)
  {
    List<ManaColor> cardColors = new List<ManaColor>();
    //this is the output color computed from the mana values of the input
    if (color.White > 0)
    {
      cardColors.Add( ManaColor.White );
    }
    if (color.Blue > 0)
    {
      cardColors.Add( ManaColor.Blue );
    }
    if (color.Black > 0)
    {
      cardColors.Add( ManaColor.Black );
    }
    if (color.Red > 0)
    {
      cardColors.Add( ManaColor.Red );
    }
    if (color.Green > 0)
    {
      cardColors.Add( ManaColor.Green );
    }

    return cardColors;
  }
  
  /// <summary>
  /// Appends the letter code of each new color not already present; Blue is U. Example: "WU" with
  /// [Blue, Red] gives "WUR". A null input is treated as empty.
  /// </summary>
  public static string ManaColorsToString(string existingColors, List<ManaColor> newColors)
  {
    if (string.IsNullOrEmpty(existingColors))
      existingColors = string.Empty;

    for( int i = 0; i < newColors.Count; i++ )
    {
      string colorString = string.Empty;
      if (newColors[i] == ManaColor.Black)
        colorString = "B";
      if (newColors[i] == ManaColor.Red)
        colorString = "R";
      if (newColors[i] == ManaColor.Green)
        colorString = "G";
      if (newColors[i] == ManaColor.White)
        colorString = "W";
      if (newColors[i] == ManaColor.Blue)
        colorString = "U";

      // A color outside the five leaves colorString empty, and Contains of an empty string is
      // true, so nothing is appended for it.
      if (!existingColors.Contains(colorString))
        existingColors += colorString;
    }

    return existingColors;
  }

  /// <summary>
  /// Maps a single exact letter back to its color; any other string, including multi-letter ones,
  /// gives Color.white.
  /// </summary>
  public static Color ColorFromString(string colorString)
  {
    if (colorString == "B")
      return Black;
    if (colorString == "R")
      return Red;
    if (colorString == "G")
      return Green;
    if (colorString == "W")
      return White;
    if (colorString == "U")
      return Blue;

    return Color.white;
  }

  /// <summary>
  /// Always returns five entries in fixed White, Blue, Black, Red, Green slots, with Color.black
  /// for an absent letter, so each index always refers to the same color. Example: "UR" gives
  /// black, Blue, black, Red, black.
  /// </summary>
  public static List<Color> ColorsFromString(string colorString)
  {
    if (colorString == null)
      colorString = string.Empty;

    List<Color> colors = new List<Color>();
    if (colorString.Contains( "W" ))
      colors.Add( White );
    else
      colors.Add( Color.black );
    if (colorString.Contains( "U" ))
      colors.Add( Blue );
    else
      colors.Add( Color.black );
    if (colorString.Contains( "B" ))
      colors.Add( Black );
    else
      colors.Add( Color.black );
    if (colorString.Contains( "R" ))
      colors.Add( Red );
    else
      colors.Add( Color.black );
    if (colorString.Contains( "G" ))
      colors.Add( Green );
    else
      colors.Add( Color.black );

    return colors;
  }
}
