/*
 * Drives the paused state and the countdown back to play. Entering hides the game HUD, shows the
 * pause menu, mutes audio and turns off touch input when EasyTouch exists. ResumeAfterSeconds
 * freezes time, shows the countdown, then calls StartPlaying. Exiting restores the HUD and normal
 * time scale.
 */
using UnityEngine;
using Garlalor.Utils;
using System.Collections;

namespace Garlalor.WarriorMonk
{
	public class InGamePauseState : IState
	{
		private InGame _game;
		
		public InGamePauseState(InGame game)
		{
			_game = game;
		}
		
		public IEnumerator ResumeAfterSeconds(int resumetime)
		{
			_game.PauseCountDownText.gameObject.SetActive(true);
			_game.PauseMenu.gameObject.SetActive(false);
			_game.UpdateCameraMode();
			// Time scale is zero during the countdown, so the loop measures real time and yields
			// per frame, which still advances while time is frozen.
			Time.timeScale = 0f;
			
			float pauseEndTime = Time.realtimeSinceStartup + resumetime;
			// Digits follow fixed one-second marks: 3 in the first second, 2 in the second, 1 in
			// the third. With resumetime 3 the sequence is 3, 2, 1, then Go.
			float number3 = Time.realtimeSinceStartup + 1;
			float number2 = Time.realtimeSinceStartup + 2;
			float number1 = Time.realtimeSinceStartup + 3;
			int countdown = 3;
			_game.PauseCountDownText.text = countdown.ToString();
			_game.Audios.PlayCountdown();
			while (Time.realtimeSinceStartup < pauseEndTime)
			{
				int newCountdown = countdown;
				if (Time.realtimeSinceStartup <= number3)
				{
					newCountdown = 3;
				}
				else if (Time.realtimeSinceStartup <= number2)
				{
					newCountdown = 2;
				}
				else if (Time.realtimeSinceStartup <= number1)
				{
					newCountdown = 1;
				}
				// A sound plays only when the digit changes, not every frame.
				if (newCountdown != countdown)
				{
					countdown = newCountdown;
					_game.PauseCountDownText.text = countdown.ToString();
					_game.Audios.PlayCountdown();
				}
				yield return null;
			}
			
			_game.Audios.PlayGo();
			_game.PauseCountDownText.gameObject.SetActive(false);

			_game.StartPlaying();
		}
		
		public void OnEnter()
		{
			CameraManager.Instance.SetMode(CameraMode.UI, false);
			_game.PauseMenu.gameObject.SetActive(true);
			_game.UI.gameObject.SetActive(false);
			_game.Tutorial.Hud.gameObject.SetActive(false);
			_game.Player.Audios.Disable();//to disable player sounds
			AudioManager.Instance.DisableMusic();//to disable all musics
			if (EasyTouch.instance != null)
			{
				EasyTouch.SetEnabled(false);
			}
		}
		
		public void OnExit()
		{
			_game.PauseMenu.gameObject.SetActive(false);
			_game.UI.gameObject.SetActive(true);
			_game.Tutorial.Hud.gameObject.SetActive(true);
			Time.timeScale = 1f;
		}
		
		public void OnUpdate()
		{
		}
	}
}
