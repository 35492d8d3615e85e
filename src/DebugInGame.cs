/*
 * Debug page that reports the running game mode, level and power-up durations. It lets the tester
 * switch camera parallax, force an infinite-level difficulty, pin a fixed speed and tune touch
 * tolerance. Draw runs on each immediate-mode GUI pass, so every toggle and grid writes its value
 * straight back into the static InGameData fields on every frame. The two selection grids keep
 * their choice in private index fields, and each index picks from a pair of parallel name and
 * value arrays.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class DebugInGame : IDebugPage
{
	public string Title
	{
		get { return "InGame"; }
	}
	
	public void Draw()
	{
		GUILayout.Label("Pressed gui = " + (tk2dUIManager.Instance.PressedUIItem == null ? "null" : tk2dUIManager.Instance.PressedUIItem.name));

		// With no current game, nothing below is drawn, including the camera buttons and the debug
		// toggles.
		if (InGameData.CurrentGame == null)
		{
			return;
		}
		GUILayout.Label("Current game mode: " + InGameData.CurrentGame.GetType());
		
		// The cast is still checked, because a finite game mode's Level may not be a
		// FiniteLevelData.
		if (InGameData.CurrentGame is FiniteGameMode && InGameData.CurrentGame.Level != null)
		{
			FiniteLevelData fld = InGameData.CurrentGame.Level as FiniteLevelData;
			if (fld != null)
			{
				GUILayout.Label("    Level name = " + fld.Name);
				GUILayout.Label("    Level difficulty = " + fld.Difficulty);
			}
		}
		
		if (GUILayout.Button("Disable Camera"))
		{
            MonoSingleton<CameraManager>.Instance.SetMode(CameraMode.InGameNoParallax);
		}
		
		if (GUILayout.Button("Enable Camera"))
		{
			MonoSingleton<CameraManager>.Instance.SetMode(CameraMode.InGameParallax);
		}
		
		// DEBUG INFINITE LEVEL
		GUILayout.Label("----------------------------------");
		

		InGameData.IsDebuggingInfinite = GUILayout.Toggle(InGameData.IsDebuggingInfinite, "Debug无限关卡 Debug Infinite Levels");
		if (InGameData.IsDebuggingInfinite)
		{
			// All names are shown in one row. The returned index picks the matching entry from the
			// parallel value array, so both arrays must keep the same length and order.
			_difficultyIndex = GUILayout.SelectionGrid(_difficultyIndex, _difficultyNameArray, _difficultyNameArray.Length);
			// This is written on every frame while the toggle is on, not only when the selection
			// changes.
			InGameData.DebugInfiniteDifficulty = _difficultyArray[_difficultyIndex];
		}
		
		InGameData.IsDebuggingSpeed = GUILayout.Toggle(InGameData.IsDebuggingSpeed, "固定速度 Debug speed");
		if (InGameData.IsDebuggingSpeed)
		{
			_speedIndex = GUILayout.SelectionGrid(_speedIndex, _speedNameArray, _speedNameArray.Length);
			// Example: picking the fourth button sets the index to 3, so DebugSpeed becomes 16.
			InGameData.DebugSpeed = _speedArray[_speedIndex];
		}
		
		GUILayout.Label("Is using fixed ground speed = " + InGameData.IsEnforcingFixedGroundSpeed);
		// The value shown is the configured on-ground horizontal speed plus the stored variation.
		GUILayout.Label("Fixed ground speed = " + (GameConfig.Player_HorizontalSpeedOnGround + InGameData.FixedGroundSpeedVaration));

        GUILayout.Label("----------------------------------");
        GUILayout.Label("Current Max Health: " + InGameData.CurrentMaxHealth);
        GUILayout.Label("CurrentCoinMagnetDuration: " + InGameData.CurrentCoinMagnetDuration);
        GUILayout.Label("CurrentSlowMotionDuration: " + InGameData.CurrentSlowMotionDuration);
        GUILayout.Label("CurrentSuperModeDuration: " + InGameData.CurrentSuperModeDuration);
        GUILayout.Label("CanAbsorbCoinOnFly: " + InGameData.CanAbsorbCoinOnLotus);
        GUILayout.Label("CoinMutiplierOnFly: " + InGameData.CoinMultiplierOnLotus);
        GUILayout.Label("CanGetExtraLifeOnFly: " + InGameData.CanGetExtraLifeOnLotus);

        GUILayout.Label("----------------------------------");
        GUILayout.Label("Touch sensitivity: " + EasyTouch.instance.StationnaryTolerance);
        // The slider keeps the value within 12 to 50 and writes it back immediately, so dragging
        // changes the tolerance live.
        EasyTouch.instance.StationnaryTolerance = GUILayout.HorizontalSlider(EasyTouch.instance.StationnaryTolerance, 12, 50);
	}
	
	/// <summary>
	/// The indices persist between frames on this instance. Their default of 0 selects the first
	/// difficulty and a speed of 10.
	/// </summary>
	private int _difficultyIndex;
	private string[] _difficultyNameArray = new string[3] {"简单", "中等", "困难"};
	private LevelDifficulty[] _difficultyArray = new LevelDifficulty[3] {LevelDifficulty.Easy, LevelDifficulty.Medium, LevelDifficulty.Hard};
	private int _speedIndex;
	private string[] _speedNameArray = new string[11] {"10", "12", "14", "16", "18", "20", "22", "24", "26", "28", "30"};
	private float[] _speedArray = new float[11] {10f, 12f, 14f, 16f, 18f, 20f, 22f, 24f, 26f, 28f, 30f};

	private InGame _ingame;
}
