/*
 * Plays a session of dialogue lines chosen by id from a sessions config, showing one line per OK
 * press. Popup stores the finish callback, takes the session and shows its first line before
 * making the window visible. NextDialogue shows the line at the current index and then advances
 * the index. The OK handler set up in Awake calls NextDialogue and, once it reports no more lines,
 * hides the window and runs the stored callback. An unknown or empty session runs the callback at
 * once without showing anything.
 */
using Garlalor.WarriorMonk;
using Garlalor.Utils;
using System.Collections.Generic;

public class DialogueWindow : PopupWindow
{
    [UnityEngine.SerializeField]
    private tk2dUIItem _okButton;

    [UnityEngine.SerializeField]
    private tk2dSprite _characterFace;

    [UnityEngine.SerializeField]
    private tk2dSprite _characterExpression;

    [UnityEngine.SerializeField]
    private UnityEngine.TextMesh _dialogueText;

    // Sessions
    [UnityEngine.SerializeField]
    private DialogueSessionsConfig _sessions;

    /// <summary>
    /// Set only by Popup; NextDialogue reads it, so the OK handler relies on Popup having run
    /// first.
    /// </summary>
    private DialogueSession _currentSession;
    /// <summary>
    /// Index of the next line to show, not the one on screen.
    /// </summary>
    private int _currentDialogueIndex;

    private System.Action OnSesseionFinish;

    public bool CanPopup(string sessionId)
    {
        var session = _sessions.GetSession(sessionId);
        return session != null && session.Dialogues.Count > 0;
    }

    /// <summary>
    /// Unknown ids return a new empty list on each call rather than null.
    /// </summary>
    public List<DialogueConfig> GetDialogues(string sessionId)
    {
        var session = _sessions.GetSession(sessionId);
        if (session != null)
        {
            return session.Dialogues;
        }
        return new List<DialogueConfig>();
    }

    public void Popup(string sessionId, System.Action onSessionFinish)
    {
        // Stored before the session check so that both the empty-session path and the OK handler
        // use this call's callback.
        OnSesseionFinish = onSessionFinish;
        var session = _sessions.GetSession(sessionId);
        if (session != null && session.Dialogues.Count > 0)
        {
            _currentSession = session;
            _currentDialogueIndex = 0;
            // Called before Show so that the first line is already in place when the window
            // appears.
            this.NextDialogue();
            this.Show();
        }
        else
        {
            if (OnSesseionFinish != null)
            {
                OnSesseionFinish();
            }
        }
    }

    private bool NextDialogue()
    {
        // Returns false once every line has been shown, which is the OK handler's cue to close.
        if (_currentDialogueIndex >= _currentSession.Dialogues.Count)
        {
            return false;
        }

        var dialogue = _currentSession.Dialogues[_currentDialogueIndex];
        // The face sprite name is the character type followed by "Face", e.g. Huihai gives
        // "HuihaiFace"; the expression sprite is named by the expression value alone.
        _characterFace.SetSprite(string.Format("{0}Face", dialogue.CharacterType));
        _characterExpression.SetSprite(string.Format("{0}", dialogue.CharacterExpression));

        // Huihai sits on the left at negative X; every other character is mirrored to the right,
        // with a slightly different expression height.
        if (dialogue.CharacterType == CharacterType.Huihai)
        {
            _characterFace.transform.SetLocalPositionX(-8f);
            _characterExpression.transform.SetLocalPositionX(-7.154953f);
            _characterExpression.transform.SetLocalPositionY(1.873979f);
        }
        else
        {
            _characterFace.transform.SetLocalPositionX(8f);
            _characterExpression.transform.SetLocalPositionX(7.154953f);
            _characterExpression.transform.SetLocalPositionY(2.20411f);
        }

        _dialogueText.SetTextWithWordWrap(dialogue.Text,30f);
        _currentDialogueIndex++;
        return true;
    }

	void Awake () 
    {
        _okButton.OnClick += () =>
        {
            if (!NextDialogue())
            {
                Hide();

                if (OnSesseionFinish != null)
                {
                    OnSesseionFinish();
                }
            }
        };
	}
}
