/*
 * Feeds each pressed digit into the password model and fires a verify-pin event once the model
 * reports the entry valid; cancelling resets the model.
 */
using PRIDEREN.Events;
using UnityEngine;

public sealed class PasswordController : MonoBehaviour
{
    [SerializeField]
    private PasswordEventDispatcher _passwordEventDispatcher;

    [SerializeField]
    private PasswordModel _model;

    public void OnPin(int current)
    {
        _model.Add(current);

        if (_model.IsValid())
        {
            _passwordEventDispatcher.TriggerEvent(PasswordEvent.VerifyPin);
        }
    }

    public void OnCancel()
    {
        _model.Reset();
    }
}
