/*
 * Types the piece as Rope on rebuild and keeps a serialized rope count.
 */
using UnityEngine;

public class RopeLevelComponentConfig : LevelComponentConfig {
    [SerializeField]
    public int RopeCount;

    protected override void RebuildMore() {
        Type = Garlalor.WarriorMonk.LevelComponentType.Rope;
    }
}
