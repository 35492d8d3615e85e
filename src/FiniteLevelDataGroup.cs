/*
 * Holds the serialized level data list and finds entries by name.
 */
using Garlalor.WarriorMonk;
using System.Collections.Generic;
using UnityEngine;

public class FiniteLevelDataGroup : ScriptableObject
{
    [SerializeField]
    public List<FiniteLevelData> All;

    /// <summary>
    /// Linear search that returns the first entry whose Name matches exactly and case-sensitively;
    /// otherwise logs an error and returns null.
    /// </summary>
    public FiniteLevelData GetLevelByName(string name)
    {
        foreach(FiniteLevelData level in All)
        {
            if(level.Name.Equals(name))
            {
                return level;
            }
        }

        Debug.LogError("Couldn't find level data [" + name + "]");
        return null;
    }
}
