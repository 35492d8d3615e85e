/*
 * Shows the standby window while this state is active; the window's callback returns to the home
 * screen, and leaving the state hides the window.
 */
using UnityEngine;
using Garlalor.Utils;

namespace Garlalor.WarriorMonk
{
	public class InGameStandbyState : IState
	{
		private InGame _game;
		
		public InGameStandbyState(InGame game)
		{
			_game = game;
		}
		
		public void OnEnter()
		{
			_game.StandbyWindow.Show(() => {
				_game.BackToHome();
			});
		}
		
		public void OnExit()
		{
			_game.StandbyWindow.Hide();
		}
		
		public void OnUpdate()
		{
			
		}
	}
}
