/*
 * Exposes the potion popup's root and its PotionPopupController, registered as context fields 0
 * and 1, through read-only properties.
 */
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Controller;
using UnityEngine;

public class PotionPopupContext : PresentationStateContext
{
    [SerializeField, PresentationStateContextField(0)] private GameObject _root;

    [SerializeField, PresentationStateContextField(1)] private PotionPopupController _potionController;

    public GameObject Root
    {
        get { return _root; }
    }

    public PotionPopupController PotionController
    {
        get { return _potionController; }
    }

}
