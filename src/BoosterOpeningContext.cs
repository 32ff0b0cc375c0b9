using Lorrorio.Unity.PresentationManager;
using UnityEngine;

/// <summary>
/// Context holder for the booster opening UI
/// </summary>
public class BoosterOpeningContext : PresentationStateContext
{
    #region Fields

    // The booster opening controller
    [SerializeField] private BoosterOpeningController _controller;

    #endregion Fields

    #region Properties

    /// <summary>
    /// Read-only access to the serialized booster opening controller.
    /// </summary>
    public BoosterOpeningController Controller { get { return _controller; } }

    #endregion Properties    
}
