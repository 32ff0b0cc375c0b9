using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using TMPro;
using UnityEngine;

namespace PRIDEREN.View
{
	/// <summary>
	/// An encounter's objectives, one line a objective with its description and a done mark; after a
	/// battle it marks the objectives the result completed and lists the rewards of a loss. It may be filled while the screen
	/// is still hidden, so its lines are found active or not.
	/// </summary>
	public class UGUIEncounterObjectiveListView : MonoBehaviour
	{
		[SerializeField] private Transform _listRoot;
		[SerializeField] private GameObject _objectivePrefab;
		[SerializeField] private GameObject _onlineMark;
		[SerializeField] private TextMeshProUGUI _previousColors;
		[SerializeField] private GameObject _colorChallengeCompleted;
		[SerializeField] private GameObject _loseRewardRoot;
		[SerializeField] private TextMeshProUGUI _loseRewardText;
		[SerializeField] private float _stepDuration = 0.3f;

		private readonly List<EncounterObjective> _objectives = new List<EncounterObjective>();
		private readonly List<GameObject> _items = new List<GameObject>();
		private string _previousEncounterColors;

		public void SetObjectives(Encounter encounter, List<EncounterObjective> allObjectives, List<EncounterObjective> completedObjectives, string previousEncounterColors, bool isOnlineEncounter = false)
		{
			for (int i = 0; i < _items.Count; i++)
				Destroy(_items[i]);
			_items.Clear();
			_objectives.Clear();

			for (int i = 0; i < allObjectives.Count; i++)
			{
				EncounterObjective objective = allObjectives[i];
				GameObject item = Instantiate(_objectivePrefab);
				item.transform.SetParent(_listRoot, false);
				item.SetActive(true);
				item.GetComponentInChildren<TextMeshProUGUI>(true).text = EncounterObjective.GetObjectiveDescLocalized(objective.Description, objective.Conditions) + RewardText(encounter, objective);
				SetDone(item, completedObjectives != null && completedObjectives.Contains(objective));
				_items.Add(item);
				_objectives.Add(objective);
			}

			_previousEncounterColors = previousEncounterColors;
			_previousColors.text = previousEncounterColors ?? string.Empty;
			_onlineMark.SetActive(isOnlineEncounter);
			_colorChallengeCompleted.SetActive(false);
			_loseRewardRoot.SetActive(false);
		}

		// What the objective gives (its RewardRef, in the event's rewards or the encounter's), as its line lists it.
		private static string RewardText(Encounter encounter, EncounterObjective objective)
		{
			if (string.IsNullOrEmpty(objective.RewardRef))
				return string.Empty;
			RewardsData rewards = encounter.IsPartOfAnEvent
				? ApplicationContextProxy.StaticDatabaseLocator.Get<IGameEventDatabase>().GetGameEventReward(objective.RewardRef)
				: ApplicationContextProxy.StaticDatabaseLocator.Get<IEncounterDatabase>().GetEncounterReward(objective.RewardRef);
			if (rewards == null || rewards.Rewards == null || rewards.Rewards.Count == 0)
				return string.Empty;
			return " (" + string.Join(", ", RewardLines(rewards.Rewards)) + ")";
		}

		// Each reward as its amount and name (the encounter info's reward node lists them so too).
		internal static string[] RewardLines(List<RewardData> rewards)
		{
			var lines = new List<string>();
			for (int i = 0; i < rewards.Count; i++)
				lines.Add(Mathf.Max(1, rewards[i].Amount) + " " + GameUtility.GetRewardTypeName(rewards[i].RewardType, rewards[i].ProductId));
			return lines.ToArray();
		}

		private static void SetDone(GameObject item, bool done)
		{
			ToggleObject mark = item.GetComponentInChildren<ToggleObject>(true);
			if (mark != null)
				mark.SetActive(done);
		}

		public IEnumerator DoAnimateNewlyCompletedObjectives(List<ObjectiveRewardLog> result)
		{
			if (result == null)
				yield break;

			for (int i = 0; i < result.Count; i++)
			{
				int index = _objectives.FindIndex(o => o.Id == result[i].ObjectiveId);
				if (index < 0)
					continue;
				SetDone(_items[index], true);
				yield return new WaitForSeconds(_stepDuration);
			}
		}

		/// <summary>
		/// A colour challenge shows its mark once the game is won with the previous encounter's colours.
		/// </summary>
		public IEnumerator DoAnimateColorChallengeAfterWinGameCompleted()
		{
			if (string.IsNullOrEmpty(_previousEncounterColors))
				yield break;
			_colorChallengeCompleted.SetActive(true);
			yield return new WaitForSeconds(_stepDuration);
		}

		public IEnumerator DoAnimateOnLoseReward(List<RewardData> rewards)
		{
			if (rewards == null || rewards.Count == 0)
				yield break;

			_loseRewardText.text = string.Join("\n", RewardLines(rewards));
			_loseRewardRoot.SetActive(true);
			yield return new WaitForSeconds(_stepDuration);
		}
	}
}
