/*
 * Shows a plane's map by loading the Resources prefab "Prefab_UI_Map_" plus the plane name,
 * placing it as the scroll view's content and activating the view. ExitPlane destroys the map if
 * present, then raises the dispatcher's exit event; Hide only deactivates.
 */
using PRIDEREN.Data;
using PRIDEREN.Events;
using UnityEngine;
using UnityEngine.UI;

public class UGUIStoryMapView : MonoBehaviour
{
    public IStoryModeEventDispatcher EventDispatcher;

    [SerializeField]
    private ScrollRect _mapRoot;

    private GameObject _map;

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show(PlaneData plane)
    {
        _map = Instantiate(Resources.Load("Prefab_UI_Map_" + plane.Name)) as GameObject;
        _map.transform.SetParent(_mapRoot.transform, false);
        _mapRoot.content = _map.transform as RectTransform;

        gameObject.SetActive(true);
    }
    public void ExitPlane()
    {
        if(_map != null)
        {
            Destroy(_map);
        }
        EventDispatcher.OnExitPlaneEvent.Invoke();
    }
}
