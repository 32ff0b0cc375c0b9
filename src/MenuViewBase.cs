/*
 * Provides menu views with a list of spawned buttons. Subclasses add buttons through CreateButton,
 * which records each one, and Show destroys the previous set before activating the view, so each
 * opening rebuilds its buttons from scratch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public abstract class MenuViewBase : MonoBehaviour
{
    [SerializeField]
    protected GameObject _buttonPrefab;

    [SerializeField]
    protected Transform _buttonZone;

    protected List<GameObject> _spawnedButtons = new List<GameObject>();

    public virtual void Show()
    {
        CleanButtons();
        this.gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroy is deferred until the end of the frame, but clearing the list right away stops the
    /// same objects from being destroyed twice.
    /// </summary>
    protected void CleanButtons()
    {
        foreach (GameObject go in _spawnedButtons)
        {
            Destroy(go);
        }
        _spawnedButtons.Clear();
    }

    protected Button CreateButton(string label, UnityAction callback = null)
    {
        GameObject go = GameObject.Instantiate(_buttonPrefab);
        go.transform.SetParent(_buttonZone, false);
        Button b = go.GetComponent<Button>();

        if (callback != null)
        {
            b.onClick.AddListener(callback);
        }

        // Passing true also reaches inactive Text children, so every text layer in the prefab gets
        // the same label.
        Text[] buttonText = go.GetComponentsInChildren<Text>(true);
        foreach (Text text in buttonText)
        {
            text.text = label;
        }

        _spawnedButtons.Add(go);

        return b;
    }
}
