/*
 * First tutorial step. Entering the state switches the UI to tutorial mode, makes the player
 * immortal, disables jump, glide and stomp, and resets the count. The enter trigger enables jump,
 * shows the tap prompt and attaches a jump-start listener. The second counted jump switches to the
 * glide step, and OnExit detaches the listener.
 */
using Garlalor;
using Garlalor.WarriorMonk;
using UnityEngine;

public class JumpTutorial : ITutorial
{
	private TutorialLevel _tutorialLevel;
	private InGameUI _inGameUI;
	private TutorialHud _hud;
	private Player _player;
	private int _jumpCount;
	private static readonly string LevelSegmentName = "tutorial_jump";
		
	public JumpTutorial(TutorialLevel tutorialLevel)
	{
		_tutorialLevel = tutorialLevel;
		_inGameUI = _tutorialLevel.InGame.UI;
		_player = _tutorialLevel.InGame.Player;
		_hud = _tutorialLevel.Hud;
			
		LevelSegment segment;
		if (!tutorialLevel.TryGetLevelSegmentByName(LevelSegmentName, out segment)) {
			Debug.Log("Couldn't find tutorial segemnt - " + LevelSegmentName);	
		}
		Segment = segment;
	}

	#region ITutorial implementation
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
		// Copies of this step's segment are placed 10 apart, half the gap the glide step uses.
		get { return 10f; }
	}
	#endregion
	
	#region IState implementation
	public void OnEnter()
	{
		_inGameUI.SetTutorialMode();
		_player.Model.IsImmortal = true;
		_player.RunController.IsJumpEnabled = false;
		_player.RunController.IsGlideEnabled = false;
		_player.RunController.IsStompEnabled = false;
		_jumpCount = 0;;
	}
	
		
	public void OnExit()
	{
		// This balances the += in OnEnterTutorialSegments. If the trigger was never reached,
		// removing an absent handler does nothing.
		_player.Kinematic.Jump.OnJumpStart -= OnPlayerJump;
	}

	public void OnUpdate()
	{
	}
	#endregion
	
	public void OnEnterTutorialSegments()
	{
		TalkingDataUtil.OnBeginTutorialSegment ("跳跃");
		_player.RunController.IsJumpEnabled = true;
		_hud.EnableHandAndText();
		_hud.Hand.Play("Tap");
		_hud.TutorialText.text = LocalizedStrings.TUTORIAL_JUMP;
		Go.to(_hud.Window.transform, 0.5f, new GoTweenConfig().scale(0.8f).setIterations(2, GoLoopType.PingPong));
		// Subscribing only here means counting starts once the player reaches the segments and
		// jump is enabled.
		_player.Kinematic.Jump.OnJumpStart += OnPlayerJump;
	}

	private void OnPlayerJump()
	{
		_jumpCount ++;
		// The test is equality, so only the second jump switches steps; a third jump before OnExit
		// does not switch again.
		if (_jumpCount == 2) {
			_tutorialLevel.GoToGlideTutorial();
		}

	}
}
