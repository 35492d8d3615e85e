/*
 * Groups dialogue lines under a session ID, and the constructor starts each session with an empty,
 * non-null list of lines.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DialogueSession
{
    public string SessionID;
    public List<DialogueConfig> Dialogues;

    public DialogueSession(string sessionID)
    {
        SessionID = sessionID;
        Dialogues = new List<DialogueConfig>();
    }
}
