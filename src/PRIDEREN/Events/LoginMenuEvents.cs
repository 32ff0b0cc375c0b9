/*
 * Login menu choices: continue as a guest, use Facebook, or exit.
 */
namespace PRIDEREN.Events
{
    public enum LoginMenuEvents
    {
        Guest = 0,
        Facebook = 1,
        Exit = 2
    }
}
