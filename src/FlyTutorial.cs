/*
 * Defines the flying tutorial step. It runs a start segment, then a repeating main segment with a
 * gap of 10 between repeats, then an end segment. While the step is active, it listens for the
 * player picking up a big coin. The first pickup sends the level to a dialogue session, and that
 * session's finish callback moves on to the next tutorial.
 */
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using UnityEngine;

public class FlyTutorial : ITutorial {
    private static readonly string LevelSegmentName = "tutorial_fly";
    private static readonly string StartLevelSegmentName = "tutorial_fly_start";
    private static readonly string EndLevelSegmentName = "tutorial_fly_end";

    TutorialLevel _tutorialLevel;
    TutorialHud _hud;
    Player _player;
    int _getCoinCount;

    public FlyTutorial (TutorialLevel tutorialLevel)
    {
        _tutorialLevel = tutorialLevel;
        // The player is cached here because OnEnter and OnExit must subscribe and unsubscribe on
        // the same Statistics object.
        _player = _tutorialLevel.InGame.Player;
        _hud = _tutorialLevel.Hud;
        Segment = GetSegment(LevelSegmentName);
        StartSegment = GetSegment(StartLevelSegmentName);
        EndSegment = GetSegment(EndLevelSegmentName);
    }

    #region ITutorial implementation

    public bool ShouldRepeatSegment { get { return true; } }

    public LevelSegment StartSegment { get; private set; }

    public LevelSegment EndSegment { get; private set; }

    public LevelSegment Segment { get; private set; }

    public float SegmentGap { get { return 10; } }

    #endregion

    public void OnEnter () {
        _player.Statistics.OnGetBigCoin += OnPlayerGetBigCoin;
    }
    
    /// <summary>
    /// This removes the handler added in OnEnter. Without it, handlers would pile up on re-entry,
    /// and coin pickups outside this step would still trigger the transition.
    /// </summary>
    public void OnExit () {
        _player.Statistics.OnGetBigCoin -= OnPlayerGetBigCoin;
    }

    public void OnEnterTutorialSegments(){ 
        TalkingDataUtil.OnBeginTutorialSegment("飞行");
        _hud.EnableHandAndText();
        _hud.Hand.Play("TapAndHold");
        _hud.TutorialText.SetTextWithWordWrap(LocalizedStrings.TUTORIAL_FLY, 30);
        // The window pulses to 0.8 scale and back, taking 0.5 s each way.
        Go.to(_hud.Window.transform, 0.5f, new GoTweenConfig().scale(0.8f).setIterations(2, GoLoopType.PingPong));
    }

    public void OnUpdate(){
        
    }

    /// <summary>
    /// Logs a missing segment name and returns whatever the lookup wrote to the out parameter.
    /// </summary>
    LevelSegment GetSegment (string name) {
        LevelSegment segment;
        if(!_tutorialLevel.TryGetLevelSegmentByName(name, out segment)){
            Debug.Log("Couldn't find tutorial segemnt - " + name);
        }
        return segment;
    }

    void OnPlayerGetBigCoin () {
        ++_getCoinCount;
        // The count starts at 0, so the first big coin already meets the threshold of 1.
        if(_getCoinCount >= 1){
            _tutorialLevel.GoToDialogueTutorial("tutorial_goldenbellmantle", ()=>{
                _tutorialLevel.GoToGoldenbellmantleTutorial();
            });
        }
    }
}
