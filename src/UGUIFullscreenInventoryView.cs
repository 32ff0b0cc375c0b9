using System.Collections;
using System.Collections.Generic;
using Lorrorio.UI;
using PRIDEREN.Model;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A card of an inventory shown fullscreen, out of the list it was picked from: the card, its title,
/// whether it is owned, and the action buttons the screen adds. The list fades out while it is up.
/// </summary>
public class UGUIFullscreenInventoryView : MonoBehaviour
{
    [SerializeField]
    protected Transform _root;
    [SerializeField]
    protected TextMeshProUGUI _title;
    [SerializeField]
    protected GameObject _notOwned;
    [SerializeField]
    protected FullscreenCardView _cardView;
    [SerializeField]
    protected UGUIInventoryView _inventoryView;
    [SerializeField]
    protected UISelectionList _defaultSelectionList;
    [SerializeField]
    protected Transform _buttonRoot;
    [SerializeField]
    protected Button _buttonPrefab;
    [SerializeField]
    protected Button _highlightedButtonPrefab;
    [SerializeField]
    protected CanvasGroup _fullscreenGroup;

    private readonly List<Button> _buttons = new List<Button>();

    public bool FullscreenActive { get; private set; }
    public bool FullscreenDisplayed { get; private set; }
    public int CurrentCardIndex { get; set; }
    public List<CollectionCard> CollectionCards { get; set; }

    public virtual void Show()
    {
        FullscreenActive = true;
        _cardView.SetCardData(CollectionCards[CurrentCardIndex]);
    }

    public virtual void Hide(bool useDismissNode)
    {
        StartCoroutine(Disable());
        StartCoroutine(DismissFullsreen(_defaultSelectionList, useDismissNode));
    }

    protected virtual void UpdateCardInfo()
    {
        _notOwned.SetActive(!CollectionCards[CurrentCardIndex].Owned);
        _title.text = (CurrentCardIndex + 1) + "/" + CollectionCards.Count;
    }

    public void CleanButtons()
    {
        for (int i = 0; i < _buttons.Count; i++)
        {
            Destroy(_buttons[i].gameObject);
        }
        _buttons.Clear();
    }

    public void CreateButton(string label, bool highlighted, UnityAction onClick)
    {
        Button button = Instantiate(highlighted ? _highlightedButtonPrefab : _buttonPrefab);
        button.transform.SetParent(_buttonRoot, false);
        button.gameObject.SetActive(true);
        TextMeshProUGUI text = button.GetComponentInChildren<TextMeshProUGUI>();
        if (text != null)
        {
            text.text = label;
        }
        button.onClick.AddListener(onClick);
        _buttons.Add(button);
    }

    /// <summary>
    /// The list the card came from is hidden behind the fullscreen card.
    /// </summary>
    protected IEnumerator AnimateFullscreen(UISelectionList list)
    {
        if (list != null)
        {
            list.gameObject.SetActive(false);
        }
        _fullscreenGroup.alpha = 1f;
        FullscreenDisplayed = true;
        yield break;
    }

    protected IEnumerator Enable()
    {
        _fullscreenGroup.interactable = true;
        _fullscreenGroup.blocksRaycasts = true;
        yield break;
    }

    protected IEnumerator Disable()
    {
        _fullscreenGroup.interactable = false;
        _fullscreenGroup.blocksRaycasts = false;
        yield break;
    }

    /// <summary>
    /// The list comes back and the fullscreen card closes, the same way whether or not the caller
    /// asks for its dismiss node.
    /// </summary>
    protected IEnumerator DismissFullsreen(UISelectionList list, bool useDismissNode)
    {
        if (list != null)
        {
            list.gameObject.SetActive(true);
        }
        _fullscreenGroup.alpha = 0f;
        CleanButtons();
        _root.gameObject.SetActive(false);
        FullscreenDisplayed = false;
        FullscreenActive = false;
        yield break;
    }
}
