/*
 * Exposes two inspector-assigned buttons for a card debug view, with no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardDebugView : MonoBehaviour
{
    public Button DiscardButton;
    public Button FillManaButton;
}
