/*
 * Shows a VIP badge with a localized label and the tier number when the subscription is active,
 * and hides the badge otherwise.
 */
using Lorrorio.Localization;
using PRIDEREN.Model;
using TMPro;
using UnityEngine;



public class ProfileVIPIcon : MonoBehaviour
{

    [SerializeField]
    private GameObject _ImageBackgound;
    [SerializeField]
    private TextMeshProUGUI _TVipText;
    private Vip pVip;

    public void SetVip(Vip pVip)
    {
        if (pVip.IsActive())
        {
            _ImageBackgound.SetActive(true);
            // The format string gets an empty argument, and the tier number is appended after a
            // space.
            string s = string.Format(Localization.GetString("Subscription_VIPTier"), string.Empty);
            s += " "+pVip.GetTier().ToString();
            _TVipText.text = s;
        }
        else
        {
            _ImageBackgound.SetActive(false);
        }
    }

}
