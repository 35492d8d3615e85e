/*
 * Kinds of segment in infinite levels. None (-1) means no segment.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public enum InfiniteLevelSegmentType
    {
        None = -1,
        Normal,
        Sky,
        Water
    }
}
