/*
 * Makes a click on this UI object ask the assigned GuildController to fetch the player's guild
 * data again; _controller must be set in the inspector.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ForceGuildDataRefresh : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private GuildController _controller;



    #region IPointerClickHandler implementation
    public void OnPointerClick(PointerEventData eventData)
    {
        _controller.GetPlayerGuildData();
    }
    #endregion
}
