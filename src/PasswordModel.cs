/*
 * Collects entered PIN digits in order and notifies listeners through the dispatcher after every
 * change.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PRIDEREN.Events;
using UnityEngine;
using Random = System.Random;

public sealed class PasswordModel : MonoBehaviour
{
    [SerializeField] private PasswordEventDispatcher _passwordEventDispatcher;

    private List<Int32> _pin = new List<Int32>();

    /// <summary>
    /// True once at least index + 1 digits are stored; for example, with 2 digits stored, indices 0
    /// and 1 are set.
    /// </summary>
    public Boolean IsPinSet(Int32 index)
    {
        return index < _pin.Count;
    }

    public void Add(Int32 current)
    {
        _pin.Add(current);
        _passwordEventDispatcher.TriggerEvent(PasswordEvent.ModelChanged);
    }

    public void Reset()
    {
        _pin.Clear();
        _passwordEventDispatcher.TriggerEvent(PasswordEvent.ModelChanged);
    }

    /// <summary>
    /// The PIN is valid only at exactly four digits.
    /// </summary>
    public Boolean IsValid()
    {
        return _pin.Count == 4;
    }

    /// <summary>
    /// Digits are joined in entry order, so [1, 2, 3, 4] gives "1234".
    /// </summary>
    public String GetPin()
    {
        StringBuilder builder = new StringBuilder(_pin.Count);
        foreach (int digit in _pin)
        {
            builder.Append(digit);
        }

        return builder.ToString();
    }
}
