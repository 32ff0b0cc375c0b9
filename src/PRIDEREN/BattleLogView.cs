/*
 * Opens and closes the whole battle log panel. Open shows the encounter's Supercharge and Enrage
 * markers, spawns one pooled turn view per logged turn, expands the last two turns, scrolls to the
 * bottom and tracks the opening through MixpanelManager. Close collapses and despawns every turn
 * view and hides the panel; _turns holds the spawned views between the two calls.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Service;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN
{
    public class BattleLogView : MonoBehaviour
    {
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private Transform _contentRoot;
        [SerializeField] private GameObject _playerTurnPrefab;
        [SerializeField] private GameObject _opponentTurnPrefab;
        [SerializeField] private GameObject _enragedMode;
        [SerializeField] private GameObject _superChargedMode;
        private Texture _playerIcon;
        private Texture _opponentIcon;

        private List<BattleLogTurnView> _turns = new List<BattleLogTurnView>();

        public void Open()
        {
            var superCharged = ApplicationContextProxy.Encounter.GetSpecialRuleByType(Data.EncounterSpecialRulesType.Supercharge) != null;
            _superChargedMode.gameObject.SetActive(superCharged);

            var enraged = ApplicationContextProxy.Encounter.GetSpecialRuleByType(Data.EncounterSpecialRulesType.Enrage) != null;
            _enragedMode.gameObject.SetActive(enraged);


            var turnCount = CombatLog.Instance.TurnsCount;
            for (int i = 0; i < turnCount; ++i)
            {
                // Even indices use the player prefab and odd ones the opponent prefab, so turn 0
                // is laid out as the player's.
                var turnTransform = PoolManager.Pools["BattleLog"].Spawn(i % 2 == 0 ? _playerTurnPrefab : _opponentTurnPrefab, _contentRoot);
                turnTransform.localPosition = Vector3.zero;
                turnTransform.localScale = Vector3.one;
                var turn = turnTransform.GetComponent<BattleLogTurnView>();
                _turns.Add(turn);
                turn.SetTurnIndex(i);
            }
            // LoadContent ignores turns already loaded; with a single turn only that one is
            // expanded.
            if (_turns.Count > 0)
            {
                _turns[_turns.Count - 1].LoadContent();
            }
            if (_turns.Count > 1)
            {
                _turns[_turns.Count - 2].LoadContent();
            }


            // Runs on the shared helper because this object is only activated on the next line;
            // after one frame, position 0 puts the view at the bottom.
            CoroutineHelper.Instance.StartCoroutine(ScrollOnNextFrame());
            gameObject.SetActive(true);

            for(int i = 0; i < _turns.Count; ++i)
            {
                _turns[i].BestFitPlayernameText();
            }

            MixpanelManager.Instance.TrackBattleLog(ApplicationContextProxy.Encounter);
        }

        private IEnumerator ScrollOnNextFrame()
        {
            yield return null;
            _scrollRect.verticalNormalizedPosition = 0;
        }

        public void Close()
        {
            // Each turn unloads its entry and phase views before its own transform goes back to
            // the pool.
            for (int i = 0; i < _turns.Count; ++i)
            {
                var turn = _turns[i];
                turn.UnloadContent();
                PoolManager.Pools["BattleLog"].Despawn(turn.transform);
            }
            _turns.Clear();
            gameObject.SetActive(false);
        }
    }
}
