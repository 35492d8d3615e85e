/*
 * Names a scene and holds its group of level segments.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public class LevelSegments : ScriptableObject
    {
        [SerializeField]
        public string SceneName;

        [SerializeField]
        public List<LevelSegment> Group;
    }
}
