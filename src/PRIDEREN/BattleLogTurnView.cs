/*
 * One collapsible turn header in the battle log. SetTurnIndex fills the header from the combat
 * log's record of that turn; LoadContent spawns a pooled container per phase and a pooled view per
 * entry under it, and UnloadContent returns them all to the "BattleLog" pool. The two lists record
 * every spawned transform so unloading can find them, and _loaded keeps a second LoadContent from
 * spawning duplicates. The arrow objects mirror the loaded state.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN
{
    public class BattleLogTurnView : MonoBehaviour
    {
        [SerializeField]
        private RawImage _planeswalkerIcon;
        [SerializeField]
        private TextMeshProUGUI _turnCounter;

        [SerializeField]
        private GameObject _phaseContainerPrefab;
        [SerializeField]
        private GameObject _genericPlayerEntryPrefab;
        [SerializeField]
        private GameObject _genericOpponentEntryPrefab;
        [SerializeField]
        private GameObject _combatEntryPrefab;
        [SerializeField]
        private GameObject _manaEntryPrefab;
        [SerializeField]
        private Transform _contentRoot;
        [SerializeField]
        private UnityEngine.UI.Text _playerName;
        [SerializeField]
        private TextMeshProUGUI _health;

        [SerializeField]
        private GameObject _arrowOpen;
        [SerializeField]
        private GameObject _arrowClose;

        /// <summary>
        /// Index into the CombatLog turns; set by SetTurnIndex and read again by LoadContent, so
        /// SetTurnIndex must run first.
        /// </summary>
        public int TurnIndex { get; private set; }
        private bool _loaded = false;

        private List<Transform> _entryViews = new List<Transform>();
        private List<Transform> _phaseViews = new List<Transform>();

        /// <summary>
        /// Starts in the collapsed arrow state, matching _loaded being false.
        /// </summary>
        private void Awake()
        {
            _arrowOpen.SetActive(false);
            _arrowClose.SetActive(true);
        }

        public void SetTurnIndex(int turnIndex)
        {
            TurnIndex = turnIndex;
            var turn = CombatLog.Instance.GetTurn(turnIndex);
            _playerName.text = !string.IsNullOrEmpty(turn.Player.Username) ? turn.Player.Username : Localization.GetString(turn.Player.Name);
            // Current health is colored against the planeswalker's MaxHp and shown as current/max.
            var text = TextUtil.Colorize(turn.PlaneswalkerHealth, ApplicationContextProxy.ApplicationContext.HealthColor.GetHealthColor(turn.PlaneswalkerHealth, turn.Player.Planeswalker.MaxHp));
            _health.text = string.Format("{0}/{1}", text, turn.Player.Planeswalker.MaxHp);
            // The stored index is zero-based and the counter one-based, so index 0 shows "1".
            _turnCounter.text = (turnIndex + 1).ToString();

            var pw = turn.Player.Planeswalker;

            // The art path comes from the planeswalker's series and art id; the image is requested
            // into the icon using the art's HandFullRect.
            var artPath = ArtManager.GetPlaneswalkerArtPath(pw.Data.Series, pw.Art.ArtId);
            ArtManager.RequestFramedRawImage(pw.Art, artPath, _planeswalkerIcon, pw.Art.HandFullRect);
        }

        /// <summary>
        /// Uses a coroutine, so it must run while this object is active; BattleLogView calls it
        /// after activating the log.
        /// </summary>
        public void BestFitPlayernameText()
        {
            StartCoroutine(BestFitPlayernameTextCoroutine());
        }

        /// <summary>
        /// Best fit is enabled only until the coroutine resumes on a later frame, then switched
        /// off.
        /// </summary>
        private IEnumerator BestFitPlayernameTextCoroutine()
        {
            _playerName.resizeTextForBestFit = true;
            yield return 2;
            _playerName.resizeTextForBestFit = false;
        }

        /// <summary>
        /// Expands a collapsed turn or collapses an expanded one.
        /// </summary>
        public void OnToggle()
        {
            if (_loaded)
            {
                UnloadContent();
            }
            else
            {
                LoadContent();
            }
        }

        public void LoadContent()
        {
            if (_loaded)
            {
                return;
            }

            _arrowOpen.SetActive(true);
            _arrowClose.SetActive(false);

            var turn = CombatLog.Instance.GetTurn(TurnIndex);

            for (int i = 0; i < turn.Phases.Count; i++)
            {
                var phase = turn.Phases[i];
                var phaseEntries = phase.Entries;

                // Phases whose entries are all reinforce changes or token spawns get no container
                // at all.
                if (CanCreatePhaseContainer(phaseEntries))
                {

                    // Pooled instances are reparented under the content root and reset to zero
                    // position and unit scale before use.
                    var phaseContainerTransform = PoolManager.Pools["BattleLog"].Spawn(_phaseContainerPrefab, _contentRoot);
                    phaseContainerTransform.localPosition = Vector3.zero;
                    phaseContainerTransform.localScale = Vector3.one;

                    var phaseContainer = phaseContainerTransform.GetComponent<BattleLogPhaseView>();
                    phaseContainer.SetPhaseType(phase.Phase);
                    _phaseViews.Add(phaseContainerTransform);

                    for (int j = 0; j < phaseEntries.Count; ++j)
                    {
                        var entry = phaseEntries[j];
                        Transform logEntryViewTransform = null;
                        switch (entry.EntryType)
                        {
                            case BattleLogEntryType.Combat:
                                // This continue skips to the next entry of the phase, since it
                                // sits in the for loop around the switch; combat entries without
                                // an attacking card get no view.
                                if(entry.SourceCard == null)
                                {
                                    continue;
                                }
                                logEntryViewTransform = PoolManager.Pools["BattleLog"].Spawn(_combatEntryPrefab, phaseContainer.ContentRoot);
                                var combatView = logEntryViewTransform.GetComponent<BattleLogCombatEntryView>();
                                combatView.SetEntryData(entry);
                                break;
                            case BattleLogEntryType.ManaGain:
                                logEntryViewTransform = PoolManager.Pools["BattleLog"].Spawn(_manaEntryPrefab, phaseContainer.ContentRoot);
                                var manaView = logEntryViewTransform.GetComponent<BattleLogManaView>();
                                manaView.SetEntryData(entry);
                                break;
                            // These types spawn nothing; CanCreatePhaseContainer ignores the first
                            // three but not MoveCard.
                            case BattleLogEntryType.CardGainReinforce:
                            case BattleLogEntryType.CardLoseReinforce:
                            case BattleLogEntryType.SpawnToken:
                            case BattleLogEntryType.MoveCard:
                                break;
                            default:
                                // Picks the side's prefab: the first present of source card
                                // controller, target card controller, source player and target
                                // player decides; a source card without a controller falls back to
                                // a PlayerController in its parents, keeping the human default if
                                // none is found. Entries with no card and no player are skipped.
                                bool isHuman = true;
                                if(entry.SourceCard != null && entry.SourceCard.Controller != null)
                                {
                                    isHuman = entry.SourceCard.Controller.IsHumanPlayer();
                                }
                                else if(entry.TargetCard != null && entry.TargetCard.Controller != null)
                                {
                                    isHuman = entry.TargetCard.Controller.IsHumanPlayer();
                                }
                                else if(entry.SourcePlayer != null)
                                {
                                    isHuman = GameController.Instance.GetHumanPlayer().Player == entry.SourcePlayer;
                                }
                                else if (entry.TargetPlayer != null)
                                {
                                    isHuman = GameController.Instance.GetHumanPlayer().Player == entry.TargetPlayer;
                                }
                                else if (entry.SourceCard != null)
                                {
                                    var controller = entry.SourceCard.GetComponentInParent<PlayerController>();
                                    if(controller != null)
                                    {
                                        isHuman = controller.IsHumanPlayer();
                                    }
                                }
                                else
                                {
                                    continue;
                                }

                                logEntryViewTransform = PoolManager.Pools["BattleLog"].Spawn(isHuman ? _genericPlayerEntryPrefab : _genericOpponentEntryPrefab, phaseContainer.ContentRoot);
                                var view = logEntryViewTransform.GetComponent<BattleLogEntryView>();
                                view.SetEntryData(entry);
                                break;
                        }
                        // Skipped entry types leave the transform null, so nothing is reset or
                        // recorded.
                        if (logEntryViewTransform != null)
                        {
                            logEntryViewTransform.localPosition = Vector3.zero;
                            logEntryViewTransform.localScale = Vector3.one;
                            _entryViews.Add(logEntryViewTransform);
                        }
                    }
                }
            }
            // Set even if no phase produced a container, so a later toggle unloads rather than
            // reloading.
            _loaded = true;
        }

        /// <summary>
        /// True when the list has at least one entry that is not CardGainReinforce,
        /// CardLoseReinforce or SpawnToken; null or empty lists give false.
        /// </summary>
        private bool CanCreatePhaseContainer(List<BattleLogEntry> lEntries)
        {
            if (lEntries != null && lEntries.Count > 0)
            {                
                foreach(var entry in lEntries)
                {
                    if(entry.EntryType != BattleLogEntryType.CardGainReinforce && entry.EntryType != BattleLogEntryType.CardLoseReinforce && entry.EntryType != BattleLogEntryType.SpawnToken)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Also works when nothing is loaded: the lists are empty and only the arrows and flag
        /// change. Entries are despawned before the phase containers that parent them.
        /// </summary>
        public void UnloadContent()
        {
            _arrowOpen.SetActive(false);
            _arrowClose.SetActive(true);

            for (int i = 0; i < _entryViews.Count; ++i)
            {
                PoolManager.Pools["BattleLog"].Despawn(_entryViews[i]);
            }
            for (int i = 0; i < _phaseViews.Count; ++i)
            {
                PoolManager.Pools["BattleLog"].Despawn(_phaseViews[i]);
            }
            _phaseViews.Clear();
            _entryViews.Clear();
            _loaded = false;
        }
    }
}
