/*
 * A joinable-event page whose serialized UI parts are exposed through read-only properties so the
 * carousel builder can fill them from outside; the widget itself sets none of them. GameEvent
 * holds the event the page was built for, and the carousel reads it back when this page is
 * selected to choose its join buttons. Three UnityEvents are raised by the matching OnCallToAction
 * methods; in the code here only the third gets a listener, which opens the event's rules.
 */
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace PRIDEREN.View
{
    public class ActivityLogWidgetToJoinEvent : ActivityLogWidgetViewBase
    {
        [SerializeField]
        private RawImage _background;
        [SerializeField]
        private TextMeshProUGUI _title;
        [SerializeField]
        private TextMeshProUGUI _timer;
        [SerializeField]
        private TextMeshProUGUI _shortDescription;
        [SerializeField]
        private Button _rulesButton;

        [SerializeField]
        private GameObject _soloProgression;
        [SerializeField]
        private TextMeshProUGUI _soloRank;
        [SerializeField]
        private GameObject _guildProgression;
        [SerializeField]
        private TextMeshProUGUI _guildRank;

        [SerializeField]
        private TextMeshProUGUI _totalPlayer;

        [SerializeField]
        private GameObject _newContent;
        [SerializeField]
        private GameObject _legacyContent;

        /// <summary>
        /// Each event is created along with the instance, so listeners can be added before any
        /// OnCallToAction method is called.
        /// </summary>
        public UnityEvent OnCallToAction1Event = new UnityEvent();
        public UnityEvent OnCallToAction2Event = new UnityEvent();
        public UnityEvent OnCallToAction3Event = new UnityEvent();


        public GameObject SoloProgression
        {
            get { return _soloProgression; }
        }

        public TextMeshProUGUI TotalPlayer
        {
            get { return _totalPlayer; }
        }

        public TextMeshProUGUI SoloRank
        {
            get { return _soloRank; }
        }

        public GameObject GuildProgression
        {
            get { return _guildProgression; }
        }

        public TextMeshProUGUI GuildRank
        {
            get { return _guildRank; }
        }

        public RawImage Background
        {
            get { return _background; }
        }

        public TextMeshProUGUI Title
        {
            get { return _title; }
        }

        public TextMeshProUGUI ShortDescription
        {
            get { return _shortDescription; }
        }

        public TextMeshProUGUI Timer
        {
            get { return _timer; }
        }

        public Button RulesButton
        {
            get { return _rulesButton; }
        }

        public GameObject NewContent
        {
            get { return _newContent; }
        }

        public GameObject LegacyContent
        {
            get { return _legacyContent; }
        }

        /// <summary>
        /// Set by the builder before the page is added; RefreshData dereferences it without a null
        /// check, so it must be set before the page can be selected.
        /// </summary>
        public GameEvent GameEvent { get; set; }

        public void OnCallToAction3()
        {
            OnCallToAction3Event.Invoke();
        }

        public void OnCallToAction1()
        {
            OnCallToAction1Event.Invoke();
        }

        public void OnCallToAction2()
        {
            OnCallToAction2Event.Invoke();
        }
    }
}
