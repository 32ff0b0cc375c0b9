using PRIDEREN.Model;
using TMPro;
using UnityEngine;

/// <summary>
/// An event's countdown, to its start or its end, kept up to date every frame once started.
/// </summary>
public class EventTimer : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _text;

    private GameEvent _gameEvent;

    public void StartTimer(GameEvent gameEvent)
    {
        _gameEvent = gameEvent;
        Update();
    }

    private void Update()
    {
        if (_gameEvent != null)
        {
            TimerUI.SetTimer(_gameEvent, _text);
        }
    }
}
