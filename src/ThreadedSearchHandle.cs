using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;


/// <summary> A search struct for threads to use </summary>
public class ThreadedSearchHandle<T>
{
    /// <summary> Whether the threade is completed (false) or aborted (true) </summary>
    public bool Aborted { get; set; }

    /// <summary> When a thread reaches the end, it sets this flag to true to lock in the results </summary>
    public bool IsDone { get; set; }

    /// <summary> The items resulting from the search - is safe only after isDone is true </summary>
    public List<T> Results { get; set; }
}
