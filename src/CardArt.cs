/*
 * Card data model serialized by Unity, adding a background texture exposed through a read-write
 * property.
 */
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;

public class CardArt : DataModelBase<CardArtData>
{
    [SerializeField] Texture2D _backgroundTexture;

    public Texture2D BackgroundTexture { get { return _backgroundTexture; } set { _backgroundTexture = value; } }
}
