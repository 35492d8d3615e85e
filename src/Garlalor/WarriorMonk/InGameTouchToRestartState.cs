/*
 * Shows the touch-to-restart button after a finite-level failure. Any tip stored under the level
 * name plus "_tips" is attached to the button. Entering also re-enables audio and reports the
 * failure to analytics.
 */
using UnityEngine;
using Garlalor.Utils;
using System.Collections.Generic;

namespace Garlalor.WarriorMonk 
{
	public class InGameTouchToRestartState : IState
	{
		private InGame _game;
		
		public InGameTouchToRestartState(InGame game)
		{
			_game = game;
		}
		
		public void OnEnter()
		{
			_game.UpdateCameraMode();
			List<DialogueConfig> dialogs = AlertManager.Instance.GetDialogues(_game.UI.CurrentFiniteLevel.Name + "_tips");
			if (dialogs.Count > 0)
			{
				_game.UI.TouchToRestartButton.IsTipsShow = true;
				// When several dialogues match, only the first one's text is shown.
				_game.UI.TouchToRestartButton.TipsToShow = dialogs[0].Text;
			}
			else
				_game.UI.TouchToRestartButton.IsTipsShow = false;
			_game.UI.TouchToRestartButton.gameObject.SetActive(true);
			_game.Player.Audios.Enable();
			AudioManager.Instance.TryEnableMusic(false);
			// The cast assumes the current game is a finite level.
			FiniteLevel level = InGameData.CurrentGame.Level as FiniteLevel;
			TalkingDataUtil.OnFailFiniteLevel(LocalizedStrings.Get(level.ConfigData.Title));
		}
		
		public void OnExit()
		{
			_game.UI.TouchToRestartButton.gameObject.SetActive(false);
		}
		
		
		public void OnUpdate()
		{}
	}
}
