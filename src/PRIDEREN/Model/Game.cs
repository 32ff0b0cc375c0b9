/*
 * Tracks the turn count and rotates the current player through the ids in the order they joined.
 */
using System.Collections.Generic;

namespace PRIDEREN.Model
{
    public class Game
    {
		private int _turn;
		public int Turn { get { return _turn; } }

		List<string> _players;
		public List<string> players { get { return _players; } }

		private string _player;
		public string Player
		{
			get { return _player; }
		}

		/// <summary>
		/// The first player added becomes the current player.
		/// </summary>
		public void AddPlayer(Player player)
		{
			if (_players.Count <= 0)
				_player = player.Id;
			_players.Add(player.Id);
		}

		/// <summary>
		/// Moves to the player after the current one and wraps around. With A, B and C and C
		/// current, index 3 wraps to 0 and A plays; an unknown current id also falls back to A. On
		/// turn 1 the current player is first reset to A and then advanced, so with A and B, B
		/// becomes current.
		/// </summary>
		public void NextTurn()
		{
			_turn++;

			if (_players == null || _players.Count <= 0)
				return;

			if (_turn <= 1)
			{
				_player = _players[0];
			}

			int nextPlayer = 0;
			for (int i = 0; i < _players.Count; i++)
			{
				if (_player == _players[i])
				{
					nextPlayer = i+1;
					break;
				}
			}
			if (nextPlayer >= _players.Count)
				nextPlayer = 0;

			_player = _players[nextPlayer];
		}

        /// <summary>
        /// _players is only created here, so AddPlayer expects an instance made by Create.
        /// </summary>
        public static Game Create()
        {
            Game pNewInstance = new Game();
			pNewInstance._players = new List<string>();
            return pNewInstance;
        }
    }
}
