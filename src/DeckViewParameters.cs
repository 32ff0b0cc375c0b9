using PRIDEREN.Model;

/// <summary>
/// What a DeckView shows: the deck, and how its slot is marked and which of its buttons it offers.
/// </summary>
public class DeckViewParameters
{
    public Deck Deck;
    public UserProfile UserProfile;
    public bool IsInvalid;
    public bool ShowUse;
    public bool Highlighted;
    public bool ShowTransfer;
    public DeckTransferState TransferState;
    public bool PlaneswalkerShown;
    public int vipIndex;
}
