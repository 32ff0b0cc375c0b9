/*
 * Runs bot-versus-bot battles for a simulator. InitializeEncounter picks a left and a right deck
 * from the simulator definitions, stepping through the deck pairings with counters kept in
 * PlayerPrefs between runs, and builds an encounter with a random environment. Initialize sets up
 * the board and camera, subscribes to dispatcher events, draws each player's starting hand,
 * removes the loading view and begins the current player's turn. DoBeginTurn runs the turn-start
 * steps in order with the board locked, and OnSwapGems rejects swaps while that lock is held.
 * DoGameOver never completes.
 */
#define SIMULATOR

using PRIDEREN.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Model;
using Lorrorio.Core;
using PRIDEREN.Controller;

namespace PRIDEREN.Context
{
	public class BattleSimulatorController : GameController
	{
		/// <summary>
		/// Set by InitializeEncounter from the left and right deck lists of the simulator
		/// definitions.
		/// </summary>
		public PlayerInfo FirstBot;
		public PlayerInfo SecondBot;

		public BattleSimulatorController()
		{
		}

		public void InitializeEncounter()
		{
			Entity encounterEntity = new Entity(Guid.NewGuid());
			EncounterData encounterData = encounterEntity.AddComponent<EncounterData>();

			// GetInt returns 0 for a missing key, so a first run starts at the first left deck,
			// the first right deck and a count of zero.
			int leftIndex = PlayerPrefs.GetInt("LeftPlayerDeckIndex");
			int rightIndex = PlayerPrefs.GetInt("RightPlayerDeckIndex");
			int battleCount = PlayerPrefs.GetInt("BattleCount");

			// The definitions are reloaded for each encounter, so BattleCount and the deck lists
			// come from the current file.
			SimulatorSerializer.LoadFromRuntime();

			

			// With BattleCount 5, pairing (0,0) runs while the stored count goes from 0 to 4,
			// which is five battles. At a count of 5 the count resets and the left index moves to
			// 1. When the left index passes its last deck, it wraps to 0 and the right index
			// advances. Each right deck therefore meets every left deck for BattleCount battles.
			if (battleCount >= SimulatorSerializer.BattleCount)
			{
				battleCount = 0;
				leftIndex++;
				if (leftIndex >= SimulatorSerializer.LeftPlayer.Decks.Count)
				{
					leftIndex = 0;
					rightIndex++;
				}

				// Debug.Break only pauses the editor, so the pairings start over from the first
				// rather than reach the deck lookup below with an out-of-range right index.
				if (rightIndex >= SimulatorSerializer.RightPlayer.Decks.Count)
				{
					Debug.LogError("Simulation is over !");
					Debug.Break();
					rightIndex = 0;
				}

				PlayerPrefs.SetInt("LeftPlayerDeckIndex", leftIndex);
				PlayerPrefs.SetInt("RightPlayerDeckIndex", rightIndex);

			}

			// The pre-increment stores a count that already includes the battle being set up now.
			PlayerPrefs.SetInt("BattleCount", ++battleCount);

			FirstBot = SimulatorSerializer.LeftPlayer.Decks[leftIndex];
			SecondBot = SimulatorSerializer.RightPlayer.Decks[rightIndex];

			encounterData.DefaultUnlocked = true;
			encounterData.EncounterUnlocks = new List<EncounterUnlock>();
			// Only the Id of the randomly picked environment entity is stored on the encounter.
			encounterData.Environment = PickRandomEnvironment().Id;
			encounterData.Name = String.Empty;
			encounterData.ObjectivesRef = new List<string>();
			// The encounter's planeswalker is taken from the second bot's collection, matched to
			// its current planeswalker id; null if none matches. Its deck is that planeswalker's.
			encounterData.Planeswalker = SecondBot.Collection.Planeswalkers.Find(pw => pw.Id == SecondBot.CurrentPlaneswalker);
			encounterData.Deck = SecondBot.Collection.Decks.Find(deck => deck.PlaneswalkerId == encounterData.Planeswalker.StaticId);
			encounterData.SpecialRulesRef = new List<string>();
			encounterData.TutorialEventsRef = new List<string>();

			EncounterInfo playerEncounterInfo = new EncounterInfo();
			playerEncounterInfo.Completed = 0;
			playerEncounterInfo.Unlocked = true;

			ApplicationContextProxy.Encounter = Model.Encounter.Create(encounterEntity, playerEncounterInfo, null, null, null, null);
		}


		Entity PickRandomEnvironment()
		{
			List<Entity> environments = ApplicationContextProxy.StaticDatabaseLocator.Get<IEnvironmentDatabase>().GetEnvironments();
			// The int overload of Random.Range excludes its maximum, so the index falls in [0,
			// Count). An empty environment list throws here.
			return environments[UnityEngine.Random.Range(0, environments.Count)];
		}

		public override IEnumerator Initialize()
		{
			BoardController.Instance.Initialize();
			_cameraController.ScaleCanvas();
			// Passes true when the screen is wider than it is tall.
			_cameraController.OnOrientationChange(UnityEngine.Screen.width > UnityEngine.Screen.height);

			// With no Dispatcher, none of the input handlers are subscribed.
			if (Dispatcher != null)
			{
				Dispatcher.OnQuitGame.AddListener(OnQuitGame);
				Dispatcher.OnSwapGems.AddListener(OnSwapGems);
				Dispatcher.OnCastCard.AddListener(OnCastCard);
				Dispatcher.OnSwapCardSlots.AddListener(OnSwapCardSlots);
				Dispatcher.OnCastPlaneswalkerAbility.AddListener(OnCastPlaneswalkerAbility);
            }

			CombatLog.Instance.LogStartGame(_playerControllers[GameConstants.PLAYER_INDEX].Player, _playerControllers[GameConstants.OPPONENT_INDEX].Player);
			for (int i = 0; i < _playerControllers.Length; i++)
			{
				// Players are handled one after another in array order: each draws its starting
				// hand and then sets up its first turn. The task is only awaited when Prime
				// returns true.
				CoreTask task = CoreTask.Wrap(_playerControllers[i].CardController.DoDrawStartingHand());
				if (task.Prime())
				{
					yield return StartCoroutine(task);
				}
				_playerControllers[i].InitFirstTurn();
			}

			// The loading view is removed only after every player's starting hand has been drawn.
			LoadingSceneController loadingView = UnityEngine.Object.FindObjectOfType<LoadingSceneController>();

			if (loadingView != null)
				UnityEngine.Object.Destroy(loadingView.gameObject);

			PlayerController currentPlayerController = GetCurrentPlayerController();

			if (null != currentPlayerController)
			{
				CoreTask task = CoreTask.Wrap(DoBeginTurn(GetCurrentPlayerController()));

				if (task.Prime())
				{
					yield return StartCoroutine(task);
				}
			}
			else
			{
				Debug.LogError("[GameController] Failed to start turn, current player could not be found");
			}

		}
	
		/// <summary>
		/// The board stays locked from the first step to the last, so OnSwapGems rejects every swap
		/// until the main phase has been entered.
		/// </summary>
		protected override IEnumerator DoBeginTurn(PlayerController playerController)
		{
			BoardController.Lock();

			StatsController.OnBeginTurn();

			CombatLog.Instance.LogNextTurn(playerController.Player);

			CoreTask task = CoreTask.Wrap(playerController.DoBeginTurn());

			if (task.Prime())
			{
				yield return StartCoroutine(task);
			}

			// Countdown abilities are processed before the cooldown filter below, so IsOnCooldown
			// is read after that processing.
			task = CoreTask.Wrap(DoProcessCountdownAbilities(GetActivatedAbilities(playerController), playerController.BattlefieldController.GetSupports(), playerController));

			if (task.Prime())
			{
				yield return StartCoroutine(task);
			}

			List<ActivatedAbility> activatedAbilities = GetActivatedAbilities(playerController);
			for (int i = 0; i < activatedAbilities.Count; i++)
			{
				if (activatedAbilities[i].IsOnCooldown)
				{
					activatedAbilities.RemoveAt(i);
					// Stepping i back after RemoveAt rechecks the element that moved into the
					// freed slot. For example, with [A on cooldown, B], A is removed at 0, i
					// becomes -1, and the next pass checks B at 0.
					i--;
				}
			}

			task = CoreTask.Wrap(BoardController.DoSpawnActivatedAbilities(activatedAbilities));

			if (task.Prime())
			{
				yield return StartCoroutine(task);
			}

			task = CoreTask.Wrap(BoardController.DoBeginTurn(playerController.ShouldHighlightBoardDuringTurn));

			if (task.Prime())
			{
				yield return StartCoroutine(task);
			}

			task = CoreTask.Wrap(playerController.DoEnterMainPhase());

			if (task.Prime())
			{
				yield return StartCoroutine(task);
			}

			// The player is unlocked before the board, and the board last of all.
			playerController.Unlock();

			BoardController.Unlock();
		}

		/// <summary>
		/// The checks run in order: board lock, swap range, player lock, swaps remaining, then a
		/// tutorial popup that blocks board input for a human player. The first check that fails
		/// returns with nothing changed, and only the tutorial case returns without a log.
		/// </summary>
		public override void OnSwapGems(Vector2 a, Vector2 b, bool isAi)
		{
			if (BoardController.Locked)
			{
				Debug.LogWarning("[GameController] Unable to perform swap. Board is locked.");
				return;
			}

			if (!BoardController.ValidateSwap(a, b))
			{
				Debug.LogWarning("[GameController] Unable to perform swap. Position out of range.");
				return;
			}

			PlayerController playerController = GetCurrentPlayerController();

			if (playerController.Locked)
			{
				Debug.LogWarning("[GameController] Unable to perform swap. Player is locked.");
				return;
			}

			if (playerController.Player.SwapsRemaining <= 0)
			{
				Debug.LogWarning("[GameController] Unable to perform swap. No swaps remaining.");
				return;
			}

			if (playerController.IsHumanPlayer() 
				&& ApplicationContextProxy.Encounter != null 
				&& ApplicationContextProxy.Encounter.CurrentTutorial != null 
				&& ApplicationContextProxy.Encounter.CurrentTutorial.ShowingPopup() 
				&& ApplicationContextProxy.Encounter.CurrentTutorial.Data.BlockInputs != null 
				&& ApplicationContextProxy.Encounter.CurrentTutorial.Data.BlockInputs.Contains(EncounterTutorialBlockInputData.Board))
			{
				return;
			}

			// The match phase runs as its own coroutine, so this handler returns at once.
			StartCoroutine(RunTask(DoMatchPhase(playerController, a, b)));
		}

		public override IEnumerator DoGameOver(PlayerController loser)
		{
			// Yields null every frame and never ends, so anything waiting on this coroutine stays
			// suspended.
			while (true)
				yield return null;
		}
	}
}
