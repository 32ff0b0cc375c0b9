/*
 * Activates the level-up view while this context exists and deactivates it in OnDestroy. On Start
 * it looks up a LevelUpController in the scene. If one is found, it gives the view that
 * controller's planeswalker and the level held before experience was gained.
 */
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Controller;
using PRIDEREN.View;
using UnityEngine;

public class LevelUpContext : PresentationStateContext
{
	[SerializeField, PresentationStateContextField(0)] private GameObject _root;

	private LevelUpController _controller;

	[SerializeField]
	private UGUIPlaneswalkerLevelUpView _levelUpView;

	public GameObject Root
	{
		get { return _root; }
	}

    private void Start()
    {
	    _levelUpView.gameObject.SetActive(true);
        // FindObjectOfType returns null when no active controller exists; the view then stays
        // active without planeswalker data.
        _controller = FindObjectOfType<LevelUpController>();
        if (_controller != null)
        {
            _levelUpView.SetPlaneswalker(_controller.GetPlaneswalker());
            // This awkward workaround is because the planwalker object is updated before the level up state.
            _levelUpView.SetLevel(_controller.LevelBeforeGainingExp);
        }
    }

    public override void OnDestroy()
    {
	    _levelUpView.gameObject.SetActive(false);
        base.OnDestroy();
    }
}
