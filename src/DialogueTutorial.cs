/*
 * Defines a tutorial step that shows a dialogue session over a repeating level segment. The
 * constructor looks up the segment once. SetContext stores the session name and the finish
 * callback, and it must be called before OnEnterTutorialSegments. That method hides the HUD and
 * opens the dialogue popup with the stored callback.
 */
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using UnityEngine;

public class DialogueTutorial : ITutorial {
    private static readonly string LevelSegmentName = "tutorial_placeholder";
    
    TutorialLevel _tutorialLevel;
    TutorialHud _hud;
    string _dialogueSessionName;
    System.Action _onSessionFinish;

    public DialogueTutorial (TutorialLevel tutorialLevel)
    {
        _tutorialLevel = tutorialLevel;
        _hud = _tutorialLevel.Hud;
        LevelSegment segment;
        // When the lookup fails, only a log line is written, and Segment takes whatever the out
        // parameter holds.
        if(!tutorialLevel.TryGetLevelSegmentByName(LevelSegmentName, out segment)){
            Debug.Log("Couldn't find tutorial segemnt - " + LevelSegmentName);
        }
        Segment = segment;
    }

    public bool ShouldRepeatSegment { get { return true; } }

    public LevelSegment StartSegment { get { return null; } }

    public LevelSegment EndSegment { get { return null; } }

    public LevelSegment Segment { get; private set; }

    public float SegmentGap { get { return 0; } }

    /// <summary>
    /// Both values are read later by OnEnterTutorialSegments. Calling this again replaces the
    /// session and callback for the next entry.
    /// </summary>
    public void SetContext (string dialogueSessionName, System.Action onSessionFinish) {
        _dialogueSessionName = dialogueSessionName;
        _onSessionFinish = onSessionFinish;
    }

    public void OnEnter () { }
    
    public void OnExit () { }

    public void OnEnterTutorialSegments () {
        // The HUD is cleared so that only the dialogue popup is visible while the session runs.
        _hud.DisableAllElements();
        AlertManager.Instance.PopupDialogue(_dialogueSessionName, _onSessionFinish);
    }

    public void OnUpdate () {
        
    }
}
