/*
 * Golden bell mantle step, placed once. Entering the state pulses the window, shows a word-wrapped
 * text prompt, installs the shared checkpoint handler and turns the mantle on. The next checkpoint
 * hands over to the dialogue step with the "tutorial_walkonwater" session; that session's finish
 * callback moves on to the walk-on-water step. Nothing happens on the enter trigger or on exit.
 */
using System;
using Garlalor;
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using UnityEngine;

public class GoldenbellmantleTutorial : ITutorial
{
	private TutorialLevel _tutorialLevel;
	private TutorialHud _hud;
	private Player _player;
	private static readonly string LevelSegmentName = "tutorial_goldenbellmantle";
		
	public GoldenbellmantleTutorial(TutorialLevel tutorialLevel)
	{
		_tutorialLevel = tutorialLevel;
		_hud = _tutorialLevel.Hud;
		_player = _tutorialLevel.InGame.Player;
			
		LevelSegment segment;
		if (!tutorialLevel.TryGetLevelSegmentByName(LevelSegmentName, out segment)) {
			Debug.Log("Couldn't find tutorial segemnt - " + LevelSegmentName);	
		}
		Segment = segment;
	}
	
	#region ITutorial implementation
	/// <summary>
	/// False, so TutorialLevel places this step's segment only once.
	/// </summary>
	public bool ShouldRepeatSegment
	{
		get { return false; }
	}
	public LevelSegment StartSegment {
		get { return null; }
	}
	public LevelSegment EndSegment {
		get { return null; }
	}
	public LevelSegment Segment { get; private set; }
	public float SegmentGap {
		get { return 20f; }
	}
	
	#endregion
	
	#region IState implementation
	public void OnEnter()
	{
		Go.to(_hud.Window.transform, 0.5f, new GoTweenConfig().scale(0.8f).setIterations(2, GoLoopType.PingPong));
		_hud.EnableText();
		_hud.TutorialText.SetTextWithWordWrap(LocalizedStrings.TUTORIAL_GOLDENBELLMANTLE);
		TutorialCheckPoint.OnEnterCheckPoint = OnEnterCheckPoint;
		TalkingDataUtil.OnBeginTutorialSegment ("金钟罩教程");
		// Nothing here turns the mantle off; TutorialGameMode clears it at the start of the next
		// round.
		_player.Model.IsWithGoldenBellMantle = true;
	}
	
	public void OnExit()
	{
		
	}
	
	public void OnUpdate()
	{
	}
	#endregion
	
	public void OnEnterTutorialSegments()
	{
		
	}
	
	/// <summary>
	/// The handler stays installed until another step assigns TutorialCheckPoint.OnEnterCheckPoint.
	/// </summary>
	private void OnEnterCheckPoint()
	{
		_tutorialLevel.GoToDialogueTutorial("tutorial_walkonwater",
		                                    new Action(() => {_tutorialLevel.GoToWalkonwaterTutorial();}));
	}

}
