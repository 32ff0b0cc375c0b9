/*
 * Settable customer fields: game name, language, total money spent, two spending flags and a
 * new-user flag.
 */
namespace PRIDEREN.Model
{
    public interface ICustomerMetadata
    {
        string GameName { get; set; }

        string Language { get; set; }

        int TotalMoneySpent { get; set; }

        bool HasSpentMoney { get; set; }

        bool HasSpentMoneyLastMonth { get; set; }

        bool NewUser { get; set; }
    }
}
