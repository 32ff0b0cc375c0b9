using GALROTEC.Flow;
using PRIDEREN.Model;
using PRIDEREN.View;

/// <summary>
/// The fullscreen card carousel: one item a collection card, showing the card's mastery when asked.
/// </summary>
public class FullscreenCardContainer : UIContainer<CollectionCard, FullscreenCardItem>
{
    public bool ShowMastery { get; set; }

    protected override void Assign(FullscreenCardItem item, int index)
    {
        item.CardView.SetCardData(Data[index], ShowMastery);
    }
}
