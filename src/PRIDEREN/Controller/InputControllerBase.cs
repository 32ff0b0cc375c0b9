/*
 * Abstract base for per-player input components. On Awake it caches the game and board singletons
 * and the PlayerController on the same GameObject. Subclasses supply Update, which Unity only
 * calls while Enable has left the component enabled and Disable has not switched it off.
 */
using UnityEngine;
using PRIDEREN.Abilities;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Events;
using Lorrorio.Core;

namespace PRIDEREN.Controller
{
	public abstract class InputControllerBase : CoreMonoBehaviour
	{
		public IGameEventDispatcher Dispatcher{ get; set; }

		private GameController _gameController;
		public GameController GameController
		{
			get{ return _gameController; }
		}

		private PlayerController _playerController;
		public PlayerController PlayerController
		{
			get{ return _playerController; }
		}

		private BoardController _boardController;
		public BoardController BoardController
		{
			get{ return _boardController; }
		}

		private void Awake()
		{
			this._gameController = GameController.Instance;
			this._playerController = GetComponent<PlayerController>();
			this._boardController = BoardController.Instance;
		}

		protected abstract void Update();

		public virtual void Enable()
		{
			enabled = true;
		}

		public virtual void Disable()
		{
			enabled = false;
		}
	}
}
