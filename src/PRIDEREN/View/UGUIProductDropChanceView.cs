/*
 * Holds only a serialized reference to a check button.
 */
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUIProductDropChanceView : MonoBehaviour
    {
        [SerializeField]
        private Button m_buttonCheck;
    }
}
