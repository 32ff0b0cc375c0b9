using UnityEngine;

/// <summary>
/// Holds the application's toast, so it is reached through the ApplicationContext.
/// </summary>
public class ToastProxy : MonoBehaviour
{
    [SerializeField]
    private UIToast _toast;

    public UIToast GetUIToast()
    {
        return _toast;
    }
}
