namespace PRIDEREN.Data
{
    /// <summary>
    /// A player's saved info as the bot generator and the battle simulator build it: the same
    /// record as a user profile's (id, collection, current planeswalker).
    /// </summary>
    public class PlayerInfo : UserProfileInfo
    {
    }
}
