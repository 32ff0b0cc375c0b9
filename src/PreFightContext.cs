/*
 * Keeps the pre-fight content hidden until Start. Awake deactivates the content root and disables
 * this component, Start reactivates the content, and focus changes are forwarded to the
 * controller.
 */
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Controller;
using UnityEngine;

public class PreFightContext : PresentationStateContext 
{
    [SerializeField, PresentationStateContextField(0)] 
    private GameObject _root;

    [SerializeField]
    private GameObject _contentRoot;

    [SerializeField]
    private PreFightController _preFightController;

    public PreFightController PreFightController
    {
        get { return _preFightController; }
    }

    public override void Awake()
    {
        base.Awake();
        _contentRoot.SetActive(false);
        // Unity runs Start only once the component is enabled, so the content stays hidden until
        // something enables it.
        enabled = false; // Disabling because MonoBehaviour controllers are also setup for awake
    }

    void Start()
    {
        _contentRoot.SetActive(true);
    }
  
    public void OnFocusChanged(bool focused)
    {
		_preFightController.OnFocusChanged(focused);
    }
}
