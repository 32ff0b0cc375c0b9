/*
 * Spawns the colour-keyed visuals of booster opening (card frames, gems and trails), plus a vault
 * card preview and a reveal effect, all from the pool named by Constants.BoosterOpeningPoolName.
 * The three colour methods each ask ManaUtilities.GetCardColorName for a colour name from a mana
 * cost and pick the matching inspector prefab. A name outside the seven handled ones leaves the
 * result null. CreateCardPreview spawns the vault card and fills its UGUICardView from the card's
 * components. It then wires the view's transform button to TransformCardPreview, which refills
 * that same view from the card's other side.
 */
using System.Collections.Generic;
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;
using PathologicalGames;
using UnityEngine;

public class BoosterVfxFactory : MonoBehaviour
{
    #region Inspector Variables
    /// <summary>
    /// One gem prefab per colour name; CreateGem picks among these and spawns the choice through
    /// the booster-opening pool.
    /// </summary>
    [Header("Gems")]
    [SerializeField]
    private GameObject _whiteGem;
    [SerializeField]
    private GameObject _blueGem;
    [SerializeField]
    private GameObject _blackGem;
    [SerializeField]
    private GameObject _redGem;
    [SerializeField]
    private GameObject _greenGem;
    [SerializeField]
    private GameObject _colorlessGem;
    [SerializeField]
    private GameObject _multicolorGem;

    /// <summary>
    /// One trail prefab per colour name; CreateTrail spawns them at a given world position with no
    /// rotation.
    /// </summary>
    [Header("Trails")]
    [SerializeField]
    private GameObject _whiteTrail;
    [SerializeField]
    private GameObject _blueTrail;
    [SerializeField]
    private GameObject _blackTrail;
    [SerializeField]
    private GameObject _redTrail;
    [SerializeField]
    private GameObject _greenTrail;
    [SerializeField]
    private GameObject _colorlessTrail;
    [SerializeField]
    private GameObject _multicolorTrail;

    /// <summary>
    /// _prefabCardVault is the view that CreateCardPreview spawns, and _prefabCardVaultRevealVfx is
    /// spawned by CreateRevealVfx. The frame prefabs follow the same colour keys as the gems and
    /// trails.
    /// </summary>
    [Header("Card")]
    [SerializeField]
    private GameObject _prefabCardVault;
    [SerializeField]
    private GameObject _prefabCardVaultRevealVfx;
    [SerializeField]
    private GameObject _cardFrameWhite;
    [SerializeField]
    private GameObject _cardFrameBlue;
    [SerializeField]
    private GameObject _cardFrameBlack;
    [SerializeField]
    private GameObject _cardFrameRed;
    [SerializeField]
    private GameObject _cardFrameGreen;
    [SerializeField]
    private GameObject _cardFrameColorless;
    [SerializeField]
    private GameObject _cardFrameMulticolor;
    #endregion

    #region Public Methods

    /// <summary>
    /// Maps the cost's colour name to one frame prefab and spawns it from the pool. Example: a cost
    /// whose colour name comes back as "Red" spawns _cardFrameRed. Any name other than the seven
    /// cases falls to default, and the caller receives null.
    /// </summary>
    public GameObject CreateFrame(ManaData cost)
    {
        GameObject frame = null;
        // The match is on exact strings, so GetCardColorName must return these names with the same
        // spelling and capitals or no frame is spawned.
        switch (ManaUtilities.GetCardColorName(cost))
        {
            case "Red":
                frame = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_cardFrameRed).gameObject;
                break;
            case "Blue":
                frame = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_cardFrameBlue).gameObject;
                break;
            case "Green":
                frame = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_cardFrameGreen).gameObject;
                break;
            case "White":
                frame = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_cardFrameWhite).gameObject;
                break;
            case "Black":
                frame = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_cardFrameBlack).gameObject;
                break;
            case "Multicolor":
                frame = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_cardFrameMulticolor).gameObject;
                break;
            case "Colorless":
                frame = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_cardFrameColorless).gameObject;
                break;
            default:
                break;
        }
        return frame;
    }

    /// <summary>
    /// Uses the same colour lookup as CreateFrame, but over the gem prefabs; returns null when the
    /// colour name is not one of the seven cases.
    /// </summary>
    public GameObject CreateGem(ManaData cost)
    {
        GameObject gem = null;
        switch (ManaUtilities.GetCardColorName(cost))
        {
            case "Red":
                gem = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_redGem).gameObject;
                break;
            case "Blue":
                gem = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_blueGem).gameObject;
                break;
            case "Green":
                gem = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_greenGem).gameObject;
                break;
            case "White":
                gem = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_whiteGem).gameObject;
                break;
            case "Black":
                gem = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_blackGem).gameObject;
                break;
            case "Multicolor":
                gem = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_multicolorGem).gameObject;
                break;
            case "Colorless":
                gem = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_colorlessGem).gameObject;
                break;
            default:
                break;
        }
        return gem;
    }

    /// <summary>
    /// Spawns the colour's trail at position with Quaternion.identity, so any rotation is up to the
    /// caller afterwards. Returns null for an unknown colour name, as CreateFrame does.
    /// </summary>
    public GameObject CreateTrail(ManaData cost, Vector3 position)
    {
        GameObject trail = null;
        switch (ManaUtilities.GetCardColorName(cost))
        {
            case "Red":
                trail = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_redTrail, position, Quaternion.identity).gameObject;
                break;
            case "Blue":
                trail = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_blueTrail, position, Quaternion.identity).gameObject;
                break;
            case "Green":
                trail = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_greenTrail, position, Quaternion.identity).gameObject;
                break;
            case "White":
                trail = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_whiteTrail, position, Quaternion.identity).gameObject;
                break;
            case "Black":
                trail = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_blackTrail, position, Quaternion.identity).gameObject;
                break;
            case "Multicolor":
                trail = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_multicolorTrail, position, Quaternion.identity).gameObject;
                break;
            case "Colorless":
                trail = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_colorlessTrail, position, Quaternion.identity).gameObject;
                break;
            default:
                break;
        }
        return trail;
    }

    /// <summary>
    /// Create a card prefab that can be placed in the vault.
    /// </summary>
    /// <param name="card"></param>
    /// <returns></returns>
    public GameObject CreateCardPreview(Card card)
    {
        // The spawned prefab must carry a UGUICardView, since every call below uses the component
        // without a null check.
        GameObject cardView = PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_prefabCardVault).gameObject;

        UGUICardView cardViewComp = cardView.GetComponent<UGUICardView>();

        // Attach the card to the view
        cardViewComp.SetCard(card);

        // Attach the cardArt to the cardView;
        CardArt cardArt = card.GetComponent<CardArt>();
        // CardArt is read without a null check, and its Data feeds SetBackground below, so the
        // card must carry a CardArt component.
        cardViewComp.SetCardArt(cardArt);

        cardViewComp.SetPreviewShown(true);

        cardViewComp.SetBackground(cardArt.Data, card.Data.Series);
        cardViewComp.SetVisible(true);

        cardViewComp.SetTitle(DescriptionGenerator.GetTitleLocalized(card));
        cardViewComp.SetTypes(card.Data.Types);

        cardViewComp.SetFullscreenTitle(DescriptionGenerator.GetFullscreenTitleLocalized(card));

        string description = DescriptionGenerator.GetDescriptionLocalized(card);
        cardViewComp.SetDescription(description, false);

        cardViewComp.SetRarity(card.Data.Series, card.Data.Rarity);
        // Mana is optional: without it, neither the colour nor the mana display is set on the
        // view.
        var mana = card.GetComponent<Mana>();
        if (null != mana)
        {
            cardViewComp.SetColor(mana.Cost);
        }

        // Resizing to preview size comes after the colour is set and before mana is set, the same
        // order TransformCardPreview follows.
        cardViewComp.SetToPreviewSize();
        if (null != mana)
        {
            cardViewComp.SetMana(mana.Accumulated, mana.Cost, false);
        }

        // Power, toughness and shield count are shown only for cards with a Stats component; here
        // the shield count comes from stats.Data.Shield.
        var stats = card.GetComponent<Stats>();
        if (null != stats)
        {
            cardViewComp.SetPowerToughness(stats);
            cardViewComp.SetShieldCount(stats.Data.Shield, card.HasCantBeDestroyed);
        }

        //transforming double sided cards
        if (cardViewComp.TransformButton != null)
        {
            // The transform button shows for every transform type except SingleSided.
            cardViewComp.SetTransformButtonVisibility(!(card.Data.TransformType == CardTransformType.SingleSided));

            // Clearing listeners first stops a reused pooled view from stacking handlers from
            // earlier previews, so one click runs one transform.
            cardViewComp.TransformButton.onClick.RemoveAllListeners();
            // The lambda captures this preview's view, so each click calls TransformCardPreview on
            // the same view.
            cardViewComp.TransformButton.onClick.AddListener(() => TransformCardPreview(cardViewComp));
        }

        // Previews are never castable: both the ready-to-cast and the castable flags are cleared.
        cardViewComp.SetReadyToCast(false);

        cardViewComp.SetCastable(false);

        // Every component implementing IEvergreenBase on the card is copied into a list, and that
        // list drives the effect icons.
        var effectList = new List<PRIDEREN.Effects.IEvergreenBase>(card.GetComponents<PRIDEREN.Effects.IEvergreenBase>());
        cardViewComp.SetEffectIcons(effectList);

        return cardView;
    }

    /// <summary>
    /// Transforms the card of a card view into its other card
    /// </summary>
    /// <param name="cardView"></param>
    public void TransformCardPreview(UGUICardView cardView)
    {
        // The other side is read from the SourceCard of the card's DoubleSidedBase component. If
        // there is no such component, or SourceCard is null, the method returns and the view is
        // left unchanged.
        Card card = null;
        var doubleSidedComponent = cardView.Card.GetComponent<PRIDEREN.Effects.DoubleSidedBase>();

        if (doubleSidedComponent != null)
        {
            card = doubleSidedComponent.SourceCard;
        }

        if (card == null)
        {
            return;
        }

        // From here the view is refilled with the same steps as CreateCardPreview, except that
        // SetPreviewShown is not called and the button listener is not touched.
        cardView.SetCard(card);

        CardArt cardArt = card.GetComponent<CardArt>();
        cardView.SetCardArt(cardArt);
        cardView.SetBackground(cardArt.Data, card.Data.Series);
        cardView.SetVisible(true);

        cardView.SetTitle(DescriptionGenerator.GetTitleLocalized(card));
        cardView.SetTypes(card.Data.Types);

        cardView.SetFullscreenTitle(DescriptionGenerator.GetFullscreenTitleLocalized(card));

        string description = DescriptionGenerator.GetDescriptionLocalized(card);
        cardView.SetDescription(description, false);

        cardView.SetRarity(card.Data.Series, card.Data.Rarity);
        var mana = card.GetComponent<Mana>();
        if (null != mana)
        {
            cardView.SetColor(mana.Cost);
        }

        cardView.SetToPreviewSize();
        if (null != mana)
        {
            cardView.SetMana(mana.Accumulated, mana.Cost, false);
        }

        var stats = card.GetComponent<Stats>();
        if (null != stats)
        {
            cardView.SetPowerToughness(stats);
            // Unlike CreateCardPreview, this takes the shield count from stats.SupportShield
            // rather than stats.Data.Shield.
            cardView.SetShieldCount(stats.SupportShield, card.HasCantBeDestroyed);
        }

        //transforming double sided cards
        if (cardView.TransformButton != null)
        {
            // Only the button's visibility is updated. The listener registered by
            // CreateCardPreview stays, so the next click calls this method again on whatever card
            // the view now holds.
            cardView.SetTransformButtonVisibility(!(card.Data.TransformType == CardTransformType.SingleSided));
        }

        cardView.SetReadyToCast(false);
        cardView.SetCastable(false);
        var effectList = new List<PRIDEREN.Effects.IEvergreenBase>(card.GetComponents<PRIDEREN.Effects.IEvergreenBase>());
        cardView.SetEffectIcons(effectList);
    }

    /// <summary>
    /// Spawns the reveal effect from the same pool, with no position or rotation passed.
    /// </summary>
    public GameObject CreateRevealVfx()
    {
        return PoolManager.Pools[Constants.BoosterOpeningPoolName].Spawn(_prefabCardVaultRevealVfx).gameObject;
    }
    #endregion
}
