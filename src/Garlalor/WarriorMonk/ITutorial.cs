/*
 * Tutorial segment setup: start, end and current segments, the gap between them, a repeat flag and
 * an entry hook.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public interface ITutorial : Garlalor.Utils.IState
    {
        bool ShouldRepeatSegment { get; }
        LevelSegment StartSegment { get; }
        LevelSegment EndSegment { get; }
        LevelSegment Segment { get; }
        float SegmentGap { get; }
        void OnEnterTutorialSegments();
    }
}
