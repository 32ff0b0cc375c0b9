/// <summary>
/// A deck's part in moving a deck between slots: none, the deck moved, the slot it goes to, or a
/// slot it cannot go to.
/// </summary>
public enum DeckTransferState
{
    None,
    Source,
    Target,
    Invalid
}
