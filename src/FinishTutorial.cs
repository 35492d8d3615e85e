/*
 * Defines the last tutorial step, which uses no level segments and does not repeat. On entering,
 * it reports completion, shows the hand sprite and finish text, pulses the HUD window, and asks
 * the level to exit the tutorial after a delay. OnExit hides the HUD again.
 */
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using UnityEngine;

public class FinishTutorial : ITutorial {

    TutorialLevel _tutorialLevel;
    TutorialHud _hud;

    public FinishTutorial (TutorialLevel tutorialLevel)
    {
        _tutorialLevel = tutorialLevel;
        _hud = _tutorialLevel.Hud;
    }

    public bool ShouldRepeatSegment { get { return false; } }

    public LevelSegment StartSegment { get { return null; } }

    public LevelSegment EndSegment { get { return null; } }

    public LevelSegment Segment { get { return null; } }

    public float SegmentGap { get { return 0; } }

    public void OnEnterTutorialSegments () {
        TalkingDataUtil.OnFinishTutorial();
        _hud.EnableHandAndText();
        _hud.Hand.Sprite.SetSprite("Hand003");
        _hud.TutorialText.text = LocalizedStrings.TUTORIAL_FINISH;
        // With two ping-pong iterations, the window scales to 0.8 over 0.5 s and then back over
        // another 0.5 s.
        Go.to(_hud.Window.transform, 0.5f, new GoTweenConfig().scale(0.8f).setIterations(2, GoLoopType.PingPong));
        _tutorialLevel.DelayedExitTutorial();
    }

    public void OnEnter () { }
    
    /// <summary>
    /// The HUD elements enabled in OnEnterTutorialSegments are turned off here.
    /// </summary>
    public void OnExit () {
        _hud.DisableAllElements();
    }

    public void OnUpdate () {
        
    }
}
