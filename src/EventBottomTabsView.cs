/*
 * Exposes the player and guild toggles assigned in the Inspector through read-only properties, so
 * callers can use them but not replace them.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio;

public class EventBottomTabsView : MonoBehaviour
{
    [SerializeField]
    private Toggle _playerToggle;
    [SerializeField]
    private Toggle _guildToggle;

    public Toggle PlayerToggle
    {
        get { return _playerToggle; }
    }

    public Toggle GuildToggle
    {
        get { return _guildToggle; }
    }
}
