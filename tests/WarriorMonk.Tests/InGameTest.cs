using System;
using System.Reflection;
using Garlalor.WarriorMonk;
using UnityEngine;

// Tests in the InGame scene: built when the game loads it (Scene.BuildInGame), after the game booted home.
public abstract class InGameTest : HostTest {
	protected InGame Game;
	readonly Action<string> _onLoaded;

	protected InGameTest() {
		_onLoaded = scene => {
			if (scene == "InGame") {
				Game = Scene.BuildInGame();
			}
		};
		Host.SceneLoaded += _onLoaded;
	}

	protected Player Player { get { return Game.Player; } }

	// booted, `choose` picks the game mode, the game loads the InGame scene; runs until the round starts (no
	// chaser intro unless asked: it plays on the process's first endless respawn)
	protected void Enter(Action choose, bool intro = false) {
		typeof(Player).GetField("_isFirstRespawn", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, intro);
		Boot();
		choose();
		LoadingManager.LoadScene("InGame");
		Until(Started);
	}

	// the InGame scene loaded and its round started
	protected bool Started() {
		return Game != null && Scene.Get(Game, "_stateMachine") != null && Game.CurrentState != null;
	}

	protected void Endless(bool intro = false) {
		Settings.IsTutorialEnabled = false;
		Enter(InGameData.ResetInfiniteGame, intro);
	}

	// the story level by name, with checkpoints or in challenge mode
	protected void Story(string name, bool checkpoint) {
		FiniteLevelConfigs levels = (FiniteLevelConfigs)Resources.Load("FiniteLevels/FiniteLevelConfigs");
		Enter(() => InGameData.ResetFiniteGame(levels.GetLevel(name), checkpoint));
	}

	// a touch on the left of the screen (a jump with gestures)
	protected static void Tap() {
		EasyTouch.RaiseTouchStart(new Gesture { position = new Vector2(100, 100) });
		EasyTouch.RaiseTouchUp(new Gesture { position = new Vector2(100, 100) });
	}

	// stand-by until input is on (the next frame), then a tap starts the run; the dialogue of a first game is read first
	protected void StartRunning() {
		Until(() => Player.IsStandingBy);
		Host.Frame(0.02f);
		CloseDialogue();
		Tap();
		Host.Frame(0.02f);
	}

	// a tap jumps the running runner from the ground; runs to the top of the jump
	protected void JumpToTheTop() {
		Frames(4, 0.02f);
		Tap();
		Frames(6, 0.02f);
		Until(() => Player.MoveData.IsInTheAirReachedApex);
	}

	protected static object Call(object target, string method) {
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, null);
	}

	protected static string Text(object owner, string field) {
		return ((TextMesh)Scene.Get(owner, field)).text;
	}

	// the pause button of the HUD
	protected void PressPause() {
		((GameObject)Scene.Get(Game.UI, "_pauseButton")).GetComponent<tk2dUIItem>().Click();
	}

	// the pause menu's resume button
	protected void PressResume() {
		Array.Find(Game.PauseMenu.GetComponentsInChildren<tk2dUIItem>(true), button => button.name == "ResumeButton").Click();
	}

	// the rush button of the HUD
	protected void Rush() {
		((tk2dUIItem)Scene.Get(Scene.Get(Game.UI, "_consumableButtonGroup"), "_rushButton")).Click();
	}

	protected static bool DialogueShown() {
		return ((Component)Scene.Get(AlertManager.Instance, "_dialogueWindow")).gameObject.activeSelf;
	}

	protected static void CloseDialogue() {
		while (DialogueShown()) {
			((tk2dUIItem)Scene.Get(Scene.Get(AlertManager.Instance, "_dialogueWindow"), "_okButton")).Click();
		}
	}

	// the runner meets a piece: placed where the runner is, the engine reports the piece's trigger on the next frame
	protected void Touch(GameObject piece) {
		piece.transform.position = Player.transform.position;
		Host.Frame(0.02f);
	}

	// the runner gets to a spot of the course: carried there high over the course, which streams in as it passes, then
	// held there while the engine reports what it meets
	protected void Reach(float x, float y) {
		for (float at = Player.transform.position.x + 20f; at < x; at += 20f) {
			Player.transform.position = new Vector3(at, 50f, Player.transform.position.z);
			Frames(3, 0.02f);
		}
		for (int frame = 0; frame < 4; frame++) {
			Player.transform.position = new Vector3(x, y, Player.transform.position.z);
			Host.Frame(0.02f);
		}
	}

	// a dead area a few steps ahead of the runner (a gap in the course holds one); runs until the runner dies in it
	protected GameObject RunIntoADeadArea() {
		GameObject area = Make<DeadArea>();
		area.transform.position = Player.transform.position + new Vector3(3f, 0.5f, 0f);
		Until(() => Player.Model.IsDead);
		return area;
	}

	// a level piece from its prefab, placed
	protected static GameObject Piece(string name, float x = 0f, float y = 0f) {
		GameObject piece = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("LevelComponents/" + name, typeof(GameObject)));
		piece.transform.position = new Vector3(x, y, 0f);
		return piece;
	}

	// a piece with no prefab in Resources, as a scene would hold it, with the trigger the runner meets
	protected static GameObject Make<T>() where T : Component {
		GameObject piece = Scene.Blank<T>(typeof(T).Name).gameObject;
		BoxCollider trigger = piece.AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		trigger.size = new Vector3(1f, 1f, 20f);
		return piece;
	}

	// real-money purchases answer paid: the Android billing, its stand-in set to paid (both reset after the test)
	protected static void PayWithRealMoney() {
		Host.Platform = RuntimePlatform.Android;
		ChinaMobilePayManager.Paid = true;
		typeof(Iap).GetField("_delegate", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Iap.Delegate.StartProductListRequest();
	}

	public override void Dispose() {
		if (Host.Platform == RuntimePlatform.Android) {
			Call(Iap.Delegate, "UnsubscribeEvents");
			typeof(Iap).GetField("_delegate", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			Host.Platform = RuntimePlatform.LinuxPlayer;
			ChinaMobilePayManager.Paid = false;
		}
		Host.SceneLoaded -= _onLoaded;
		HomeScreen.EnterFromTutorial = false;
		base.Dispose();
	}
}
