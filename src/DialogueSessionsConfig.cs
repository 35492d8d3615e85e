/*
 * Looks up dialogue sessions by ID from a serialized list, building a lookup dictionary the first
 * time it is asked.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueSessionsConfig : ScriptableObject
{
    [SerializeField]
    public List<DialogueSession> All;

    private Dictionary<string, DialogueSession> _idToSessions;

    /// <summary>
    /// Returns the session whose ID matches, or null when none does; a null id makes the dictionary
    /// lookup throw.
    /// </summary>
    public DialogueSession GetSession(string id)
    {
        // The map is built only once, so sessions added to All after the first lookup are never
        // found.
        if(_idToSessions == null)
        {
            InitIdToSessionsMap();
        }

        if(_idToSessions.ContainsKey(id))
        {
            return _idToSessions[id];
        }

        return null;
    }

    #region Private methods

    /// <summary>
    /// Null entries are skipped, but two sessions with the same SessionID make Add throw.
    /// </summary>
    private void InitIdToSessionsMap()
    {
        _idToSessions = new Dictionary<string, DialogueSession>();

        foreach(DialogueSession session in All)
        {
            if(session != null)
            {
                _idToSessions.Add(session.SessionID, session);
            }
        }
    }

    #endregion
}
