/*
 * A mutable box holding one value of type T through a settable property.
 */
using UnityEngine;

public class ReturnObject<T>
{
    public ReturnObject() { }

    public T Value { get; set; }
}
