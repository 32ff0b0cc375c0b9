/*
 * Adds a second button prefab so that subclasses can choose the primary or the secondary look for
 * each button. The buttons still go into the shared list, so Show clears them.
 */
using PRIDEREN.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public abstract class MenuViewSecondary : MenuViewBase
{
    [SerializeField]
    private GameObject _buttonPrefabSecondary;

    protected Button CreateButton(string label, bool isSecondary, UnityAction callback = null)
    {
        GameObject prefab = isSecondary ? _buttonPrefabSecondary : _buttonPrefab;
        GameObject go = GameObject.Instantiate(prefab);
        go.transform.SetParent(_buttonZone, false);
        Button b = go.GetComponent<Button>();

        if (callback != null)
        {
            b.onClick.AddListener(callback);
        }

        // Only the first active Text child gets the label, unlike the base version, which labels
        // every Text.
        Text buttonText = go.GetComponentInChildren<Text>();
        buttonText.text = label;

        _spawnedButtons.Add(go);

        return b;
    }

}
