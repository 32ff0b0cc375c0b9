namespace PRIDEREN.Model
{
    /// <summary>
    /// The customer metadata UserProfile builds for the help desk from the app, the language and
    /// the player's spending.
    /// </summary>
    public class UserProfileMetadata : ICustomerMetadata
    {
        public UserProfileMetadata(string gameName, string language)
        {
            GameName = gameName;
            Language = language;
        }

        public string GameName { get; set; }
        public string Language { get; set; }
        public int TotalMoneySpent { get; set; }
        public bool HasSpentMoney { get; set; }
        public bool HasSpentMoneyLastMonth { get; set; }
        public bool NewUser { get; set; }
    }
}
