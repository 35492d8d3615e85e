/*
 * Lists the ground and sky segments for one scene and answers whether a named segment has rockets
 * or lotuses. On enable it copies the two name lists into hash sets, so each lookup is a set check
 * rather than a list scan, and repeated names collapse into one entry. The query methods depend on
 * OnEnable having run first, and later edits to the lists go unseen until the asset is enabled
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public class InfiniteLevelSegments : ScriptableObject
    {
        [SerializeField]
        public string SceneName;

        [SerializeField]
        public List<LevelSegment> GroundSegments;

        [SerializeField]
        public List<LevelSegment> SkySegments;

        [SerializeField]
        public List<string> SegmentsWithRockets;

        [SerializeField]
        public List<string> SegmentsWithLotuses;

        private HashSet<string> _segmentsWithRockets;
        private HashSet<string> _segmentsWithLotuses;

        /// <summary>
        /// True when the name is in either set.
        /// </summary>
        public bool IsLotusRocketSegment(string name)
        {
            return IsRocketSegment( name ) || IsLotusSegment( name );
        }

        public bool IsRocketSegment(string name)
        {
            return _segmentsWithRockets.Contains(name);
        }

        public bool IsLotusSegment(string name)
        {
            return _segmentsWithLotuses.Contains(name);
        }

        #region Private methods

        /// <summary>
        /// Rebuilds both sets from scratch each time, so stale names don't carry over.
        /// </summary>
        private void OnEnable()
        {
            _segmentsWithRockets = new HashSet<string>();
            _segmentsWithLotuses = new HashSet<string>();

            foreach(string segment in SegmentsWithRockets)
            {
                _segmentsWithRockets.Add(segment);
            }

			foreach(string segment in SegmentsWithLotuses)
            {
                _segmentsWithLotuses.Add(segment);
            }
        }

        #endregion
    }
}
