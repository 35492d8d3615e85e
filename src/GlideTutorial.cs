/*
 * Glide step of the tutorial. TutorialLevel constructs it once, and it looks up its repeating
 * segment by name. Entering the state disables glide and stomp and installs the shared checkpoint
 * handler. Reaching the enter trigger enables glide and shows the tap-and-hold prompt. At each
 * checkpoint it reads the player's glide statistic and moves to the stomp step once at least one
 * glide is counted.
 */
using Garlalor;
using Garlalor.WarriorMonk;
using UnityEngine;

public class GlideTutorial : ITutorial
{
	private TutorialLevel _tutorialLevel;
	private Player _player;
	private TutorialHud _hud;
	private int _glideSuccessfulCount;
	private static readonly string LevelSegmentName = "tutorial_glide";
	
	public GlideTutorial(TutorialLevel tutorialLevel)
	{
		_tutorialLevel = tutorialLevel;
		_player = _tutorialLevel.InGame.Player;
		_hud = _tutorialLevel.Hud;

		LevelSegment segment;
		// If the name is missing, Segment stays null and TutorialLevel generates no repeating
		// segment for this step.
		if (!tutorialLevel.TryGetLevelSegmentByName(LevelSegmentName, out segment)) {
			Debug.Log("Couldn't find tutorial segemnt - " + LevelSegmentName);	
		}
		Segment = segment;
	}

	#region ITutorial implementation
	/// <summary>
	/// True, so TutorialLevel keeps appending copies of this segment for as long as components are
	/// requested.
	/// </summary>
	public bool ShouldRepeatSegment
	{
		get { return true; }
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
		_player.RunController.IsGlideEnabled = false;
		_player.RunController.IsStompEnabled = false;
		_glideSuccessfulCount = 0;
		// The field is a single static slot, so this replaces whatever handler an earlier step
		// left there.
		TutorialCheckPoint.OnEnterCheckPoint = OnEnterCheckPoint;
	}

	public void OnExit()
	{
		// Clearing the slot stops this step's handler from firing on later checkpoints.
		TutorialCheckPoint.OnEnterCheckPoint = null;
	}

	public void OnUpdate()
	{
	}
	#endregion

	public void OnEnterTutorialSegments()
	{
		TalkingDataUtil.OnBeginTutorialSegment ("滑翔");
		_player.RunController.IsGlideEnabled = true;
		_hud.EnableHandAndText();
		_hud.Hand.Play("TapAndHold");
		_hud.TutorialText.text = LocalizedStrings.TUTORIAL_GLIDE;
		// Tweens the window scale toward 0.8 and back, as two ping-pong iterations of 0.5 s each.
		Go.to(_hud.Window.transform, 0.5f, new GoTweenConfig().scale(0.8f).setIterations(2, GoLoopType.PingPong));

	}

	private void OnEnterCheckPoint()
	{
		// Reads the player's cumulative glide statistic, overwriting the zero set in OnEnter.
		// Clamping maps 5 to 2, which still passes the test below.
		_glideSuccessfulCount = _player.Statistics.NumOfActions [PlayerActionType.Glide];
		_glideSuccessfulCount = Mathf.Clamp (_glideSuccessfulCount, 0, 2);
		if (_glideSuccessfulCount >= 1) {
			_tutorialLevel.GoToStompTutorial();
		}
	}
	
}
