/*
 * Generic popup results: four buttons, close, two options and confirm.
 */
namespace PRIDEREN.Events
{
    public enum GenericPopupEvents
    {
        Button0 = 0,
        Button1 = 1,
        Button2 = 2,
        Button3 = 3,
        Close = 4,
        Option0 = 5,
        Option1 = 6,
        Confirm = 7
    }
}
