/*
 * Exposes the player profile's root, registered as context field 0, and its inspector-assigned
 * PlayerProfileController; Start has an empty body.
 */
using Lorrorio.Unity.PresentationManager;
using UnityEngine;

public class PlayerProfileContext : PresentationStateContext 
{
    [SerializeField, PresentationStateContextField(0)] private GameObject _root;

    [SerializeField] private PlayerProfileController _controller;

    public PlayerProfileController Controller
    {
        get { return _controller; }
    }

    public GameObject Root
    {
        get { return _root; }
    }
    
    private void Start()
    {
       
    }

}
