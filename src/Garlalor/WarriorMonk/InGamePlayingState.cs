/*
 * Enters live play. It resets time to normal speed, shows the HUD and pause button, and re-enables
 * audio. Touch input is enabled unless a popup is open. Multitouch is on only while this state is
 * active.
 */
using UnityEngine;
using Garlalor.Utils;

namespace Garlalor.WarriorMonk 
{
	public class InGamePlayingState : IState
	{
		private InGame _game;
		
		public InGamePlayingState(InGame game)
		{
			_game = game;
		}
		
		public void OnEnter()
		{
			Time.timeScale = 1f;
			_game.UpdateCameraMode();
			_game.ShopButton.Hide();
			_game.UI.gameObject.SetActive(true);
			_game.UI.ShowPauseButton();
			_game.Player.Audios.Enable();
			AudioManager.Instance.TryEnableMusic(false);
			if (EasyTouch.instance != null)
			{
				var hasPopup = AlertManager.Instance.HasPopup;
				EasyTouch.SetEnabled(!hasPopup);//to disable easytouch when popup
			}
			Input.multiTouchEnabled = true;
		}
		
		public void OnExit()
		{
			Input.multiTouchEnabled = false;
		}
		
		public void OnUpdate()
		{
		}
	}
}
