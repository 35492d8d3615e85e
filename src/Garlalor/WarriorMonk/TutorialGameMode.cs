/*
 * Tutorial game mode. Init shows the level's tutorial object and keeps it as Level.
 * OnStartGameRound resets audio, UI, score markers, HUD, chaser and the mantle before each run.
 * The getters fix the run's rules: ground speed is fixed with no variation, health is 1,
 * IsImmotalMode is true, and items, rush, skills, chaser and path dots are off.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
	class TutorialGameMode : IGameMode
	{
		private TutorialLevel _level;
		
		/// <summary>
		/// Every position maps to the same segment name.
		/// </summary>
		public string GetSegmentNameAtPosition(Vector3 position)
		{
			return "tutorial";
		}
		
		/// <summary>
		/// Level returns null until Init has run.
		/// </summary>
		public void Init(InGame ingame)
		{
			ingame.Tutorial.gameObject.SetActive(true);
			_level = ingame.Tutorial;
		}
		
		public void OnStartGameRound(InGame ingame)
		{
			ingame.Audios.PlayBgm(0f);
			ingame.UI.SetTutorialMode();
			ingame.PauseMenu.SetNormalMode();
			ingame.ScoreMarkers.Hide();
			ingame.Tutorial.Hud.DisableAllElements();
			ingame.PlayerChaser.Hide();
			// The mantle is cleared each round because GoldenbellmantleTutorial turns it on
			// partway through the run.
			ingame.Player.Model.IsWithGoldenBellMantle = false;
		}
		
		
		public void OnPlayerStartRunning(Player player)
		{
			player.InGameUI.TutorialHud.DisableAllElements();
		}
		
		
		/// <summary>
		/// Always returns true. The callback stops the HUD's coroutines first, so a pending
		/// DelayedHideAll or swipe-down movement cannot hide or move the tap prompt after it is
		/// shown.
		/// </summary>
		public bool TryPopupDialogue(Player player)
		{
			AlertManager.Instance.PopupDialogue("tutorial",
				new System.Action(
				()=>{
					TutorialHud hud = player.InGameUI.TutorialHud;
					hud.StopAllCoroutines();
					hud.EnableHandAndText();
					hud.Hand.Play("Tap");
					hud.TutorialText.text = LocalizedStrings.TUTORIAL_TAP_TO_START;
				})
			);
			return true;
		}
		
		public bool CanPopupEquipWindowWhenStandby(InGame ingame) 
		{ 
			return false; 
		}

		public int MaxHealth {
			get {
				return 1;
			}
		}

		public bool IsEnforcingFixedGroundSpeed
		{
			get { return true; }
		}
		
		public float FixedGroundSpeedVaration
		{
			get { return 0.0f; }
		}
		
		public bool IsImmotalMode
		{
			get { return true; }
		}

		public bool CanUseItem
		{
			get { return false; }
		}

		public bool CanRush
		{
			get { return false; }
		}

		public bool CanTriggerSkill
		{
			get { return false; }
		}

		public bool HasChaser
		{
			get { return false; }
		}

		public bool HasParallaxBackground
		{
			get { return true; }
		}

		public bool ShowPathDot
		{
			get { return false; }
		}

		public ILevel Level
		{
			get { return _level; }
		}
	}
}
