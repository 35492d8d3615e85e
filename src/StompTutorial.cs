/*
 * Stomp step. It is the only step shown with start and end segments around its repeating one, all
 * looked up by name at construction. It runs in phases through the shared checkpoint slot. The
 * enter trigger shows the jump-onto-rope prompt and installs PromptUserToStomp. The next
 * checkpoint enables stomp, starts the swipe-down hint and listens for stomps. The second stomp
 * switches to the fly step, and OnExit clears both hooks.
 */
using Garlalor;
using Garlalor.WarriorMonk;
using UnityEngine;

public class StompTutorial : ITutorial
{
	private TutorialLevel _tutorialLevel;
	private Player _player;
	private TutorialHud _hud;
	private int _stompCount;
	
	private static readonly string LevelSegmentName = "tutorial_stomp";
	private static readonly string StartLevelSegmentName = "tutorial_stomp_start";
	private static readonly string EndLevelSegmentName = "tutorial_stomp_end";

	public StompTutorial(TutorialLevel tutorialLevel)
	{
		_tutorialLevel = tutorialLevel;
		_player = _tutorialLevel.InGame.Player;
		_hud = _tutorialLevel.Hud;
		
		Segment = GetSegment(LevelSegmentName);
		StartSegment = GetSegment (StartLevelSegmentName);
		EndSegment = GetSegment (EndLevelSegmentName);
	}
	
	/// <summary>
	/// Logs and returns null when the name is not in the level's dictionary.
	/// </summary>
	private LevelSegment GetSegment(string name)
	{
		LevelSegment segment;
		if (!_tutorialLevel.TryGetLevelSegmentByName(name, out segment)) {
			Debug.Log("Couldn't find tutorial segemnt - " + name);	
		}
		return segment;
	}
	
	#region ITutorial implementation
	public bool ShouldRepeatSegment
	{
		get { return true; }
	}
	public LevelSegment StartSegment {
		get; private set;
	}
	public LevelSegment EndSegment {
		get; private set;
	}
	public LevelSegment Segment { get; private set; }
	public float SegmentGap {
		// A zero gap places repeated copies edge to edge.
		get { return 0f; }
	}
	#endregion

	#region IState implementation
	public void OnEnter()
	{
		// Stomp stays off until PromptUserToStomp enables it at the first checkpoint.
		_player.RunController.IsStompEnabled = false;
	}
	
	public void OnExit()
	{
		TutorialCheckPoint.OnEnterCheckPoint = null;
		_player.Kinematic.Stomp.OnStompStart -= OnPlayerStomp;
	}

	public void OnUpdate()
	{
	}
	#endregion
	
	public void OnEnterTutorialSegments()
	{
		TalkingDataUtil.OnBeginTutorialSegment ("下坠");
		_hud.EnableHandAndText();
		_hud.Hand.Play("Tap");
		_hud.TutorialText.text = LocalizedStrings.TUTORIAL_JUMP_ONTO_ROPE;
		Go.to(_hud.Window.transform, 0.5f, new GoTweenConfig().scale(0.8f).setIterations(2, GoLoopType.PingPong));
		// Only the enter trigger installs this handler; OnEnter does not, so checkpoints before
		// the trigger do nothing here.
		TutorialCheckPoint.OnEnterCheckPoint = PromptUserToStomp;
	}
	
	private void PromptUserToStomp()
	{		
		_player.RunController.IsStompEnabled = true;
		_hud.StartSwipeDownAnim();
		_hud.TutorialText.text = LocalizedStrings.TUTORIAL_SWIPE_DOWN;
		_hud.Arrow.gameObject.SetActive(true);
		_player.Kinematic.Stomp.OnStompStart += OnPlayerStomp;
		// Clearing the slot makes this one-shot, so checkpoints in later copies of the segment
		// don't subscribe OnPlayerStomp again and double the count.
		TutorialCheckPoint.OnEnterCheckPoint = null;
	}

	private void OnPlayerStomp()
	{
		_stompCount ++;
		// With two stomps, the first makes the count 1 and the second makes it 2, which switches
		// to the fly step and then writes the follow-up text.
		if (_stompCount >= 2) {
			_tutorialLevel.GoToFlyTutorial();
			_hud.TutorialText.text = LocalizedStrings.TUTORIAL_SWIPE_DOWN2;
		}
	}
}
