/*
 * Mirrors the combat log's text messages into a scrolling label: it subscribes in Start,
 * unsubscribes in OnDestroy, and appends each message as a new line, then scrolls to the bottom.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio.Core;

namespace PRIDEREN
{
    public class UGUICombatLog : MonoBehaviour
    {
        [SerializeField]
        private ScrollRect _scrollRect;
        [SerializeField]
        private Text _text;

        void Start()
        {
            CombatLog.Instance.LogCallback += HandleLogMessageReceived;
        }

        void OnDestroy()
        {
            CombatLog.Instance.LogCallback -= HandleLogMessageReceived;
        }

        private void AppendLine(string message)
        {
            _text.text += message + "\n";
            _scrollRect.verticalNormalizedPosition = 0;
        }

        private void HandleLogMessageReceived(string message)
        {
            AppendLine(message);
        }
    }
}
