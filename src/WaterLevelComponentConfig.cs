/*
 * Types the piece as Water on rebuild and keeps a serialized water-body count.
 */
using UnityEngine;

public class WaterLevelComponentConfig : LevelComponentConfig {
    [SerializeField]
    public int WaterBodyCount;

    protected override void RebuildMore() {
        Type = Garlalor.WarriorMonk.LevelComponentType.Water;
    }
}
