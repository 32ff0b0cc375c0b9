/*
 * Exposes the password screen's root and its PasswordModel, registered as context fields 0 and 1,
 * through read-only properties.
 */
using Lorrorio.Unity.PresentationManager;
using UnityEngine;

public class PasswordContext : PresentationStateContext
{
    [SerializeField, PresentationStateContextField(0)] private GameObject _root;
    [SerializeField, PresentationStateContextField(1)] private PasswordModel _model;

    public PasswordModel Model
    {
        get { return _model; }
    }

    public GameObject Root
    {
        get { return _root; }
    }
}
