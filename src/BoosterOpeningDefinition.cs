using System.Collections.Generic;
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One booster to open: the product it comes from, its cards and colour; a salvage booster carries
/// the rarity and format it was salvaged for instead of the product's art.
/// </summary>
public class BoosterOpeningDefinition
{
    private readonly Product _product;

    public Rarity? m_eRarity;
    public FormatType m_eFormatType;

    public BoosterOpeningDefinition(Product product, List<BoosterCard> cards)
    {
        _product = product;
        Cards = cards;
    }

    public List<BoosterCard> Cards { get; private set; }

    public Color BoosterColor { get; set; }

    public bool IsSalvage()
    {
        return m_eRarity.HasValue;
    }

    public Rarity GetRarity()
    {
        return m_eRarity.Value;
    }

    public FormatType GetFormatType()
    {
        return m_eFormatType;
    }

    /// <summary>
    /// Each request is null when the product names no such art.
    /// </summary>
    public ArtManager.Texture2DRequest RequestBackground(RawImage image)
    {
        return Request(_product.BoosterBackground, image, Color.white);
    }

    public ArtManager.Texture2DRequest RequestIconTop(RawImage image)
    {
        return Request(_product.IconTop, image, Color.white);
    }

    public ArtManager.Texture2DRequest RequestIconMiddle(RawImage image)
    {
        return Request(_product.IconMiddle, image, BoosterColor);
    }

    private static ArtManager.Texture2DRequest Request(string id, RawImage image, Color color)
    {
        if (string.IsNullOrEmpty(id))
            return null;
        return ArtManager.RequestRawImageSprite(id, image, Constants.kBoosterIngredientsSubPath + id, color);
    }
}
