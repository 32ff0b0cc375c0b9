/*
 * End-of-game menu. Show opens the menu, writes the winner into the label and adds a Quit button.
 * Clicking it invokes the dispatcher's OnQuitGame with false, so dispatcher must be assigned
 * first.
 */
using UnityEngine;
using Lorrorio.Core;
using PRIDEREN.Model;
using PRIDEREN.Controller;
using UnityEngine.UI;
using PRIDEREN.Data;
using PRIDEREN.Service;
using PRIDEREN.Events;

namespace PRIDEREN.View
{
	public class UGUIVictoryView: MenuViewBase
	{
		public IGameEventDispatcher dispatcher { get; set; }
        [SerializeField] Text _winnerName;
	
        public void Show(string winnerName)
		{
            this.Show();
            _winnerName.text = "Winner : " + winnerName;
            this.CreateButton("Quit", OnQuitClick);
        }

        void OnQuitClick()
		{
            this.dispatcher.OnQuitGame.Invoke(false);
        }
	}
}
