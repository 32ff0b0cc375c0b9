/*
 * Holds one encounter and fills its panel piece by piece through setters that outside code calls
 * after SetEncounter; the view looks nothing up itself. SetEncounter hides the reward block, so
 * for reward nodes SetRewardNode must come after it, and SetRewardNode in turn hides the objective
 * list. The play button reads EventDispatcher only when clicked, so the dispatcher must be set
 * before any click.
 */
using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// An encounter of the plane map: the opponent's level and deck colours, the objectives or the
	/// reward of a reward node, the lock, and the player's planeswalker facing it. Its play button
	/// starts the encounter.
	/// </summary>
	public class UGUIEncounterInfoView : MonoBehaviour
	{
		[SerializeField] private GameObject _details;
		[SerializeField] private TextMeshProUGUI _opponentLevel;
		[SerializeField] private Image[] _deckColors = new Image[0];
		[SerializeField] private UGUIEncounterObjectiveListView _objectives;
		[SerializeField] private GameObject _rewardNode;
		[SerializeField] private TextMeshProUGUI _rewardText;
		[SerializeField] private GameObject _lock;
		[SerializeField] private Button _playButton;
		[SerializeField] private TextMeshProUGUI _planeswalkerName;
		[SerializeField] private TextMeshProUGUI _planeswalkerLevel;
		[SerializeField] private TextMeshProUGUI _planeswalkerHealth;
		[SerializeField] private ManaColorBg _planeswalkerMana;
		[SerializeField] private RawImage _planeswalkerImage;

		private Encounter _encounter;

		public IStoryModeEventDispatcher EventDispatcher { get; set; }
		public Encounter Encounter { get { return _encounter; } }
		public RawImage PlaneswalkerImage { get { return _planeswalkerImage; } }

		public bool HasStaticPlaneswalker
		{
			// False before SetEncounter, or when the encounter carries no StaticPlaneswalker
			// special rule.
			get { return _encounter != null && _encounter.GetSpecialRuleByType(EncounterSpecialRulesType.StaticPlaneswalker) != null; }
		}

		private void Awake()
		{
			// Playing an encounter makes it the one the fight is for.
			_playButton.onClick.AddListener(() => { ApplicationContextProxy.Encounter = _encounter; EventDispatcher.OnSelectStoryNodeEvent.Invoke(); });
		}

		public void Show()
		{
			_details.SetActive(true);
		}

		public void SetEncounter(Encounter encounter)
		{
			_encounter = encounter;
			_rewardNode.SetActive(false);
		}

		public void SetOpponentLevel(int level)
		{
			_opponentLevel.text = string.Format(Localization.GetString(Constants.kLocGeneralLevelKey), level);
		}

		public void SetDeckColors(List<Color> colors)
		{
			// Extra slots are hidden and extra colours are dropped. For example, three slots and
			// two colours show slots 0 and 1 and hide slot 2.
			for (int i = 0; i < _deckColors.Length; i++)
			{
				_deckColors[i].gameObject.SetActive(i < colors.Count);
				if (i < colors.Count)
					_deckColors[i].color = colors[i];
			}
		}

		public void SetObjectives(List<EncounterObjective> objectives)
		{
			// The completed set is filtered from the same list, so an objective counts as done
			// only when its own Completed flag is set.
			_objectives.SetObjectives(_encounter, objectives, objectives.FindAll(o => o.Completed), null);
		}

		public void SetRewardNode(RewardsData reward)
		{
			_rewardNode.SetActive(true);
			_objectives.gameObject.SetActive(false);
			_rewardText.text = string.Join("\n", UGUIEncounterObjectiveListView.RewardLines(reward.Rewards));
		}

		public void SetLock(bool unlocked)
		{
			_lock.SetActive(!unlocked);
			_playButton.interactable = unlocked;
		}

		public void SetPlaneswalkerInfo(string planeswalkerName, string level, int health, int maxHealth)
		{
			_planeswalkerName.text = Localization.GetString(planeswalkerName);
			_planeswalkerLevel.text = level;
			// Health shows as plain "current/max" text, such as 12/20. The level arrives already
			// formatted, while the name is a localization key.
			_planeswalkerHealth.text = health + "/" + maxHealth;
		}

		public void SetPlaneswalkerMana(ManaData mana)
		{
			_planeswalkerMana.Setup(mana, true);
		}
	}
}
