/*
 * Types a piece that has a tk2d sprite as Sprite and stores its renderer bounds relative to its
 * own position; otherwise it logs an error.
 */
using UnityEngine;

public class SpriteLevelComponentConfig : LevelComponentConfig {
    protected override void RebuildMore() {
        if (GetComponent<tk2dSprite>()) {
            Type = Garlalor.WarriorMonk.LevelComponentType.Sprite;

            Bounds bounds = GetComponent<MeshRenderer>().bounds;
            // Example: center (5,1,0), position (4,0,0) and size (2,2,0) give Min (0,0,0) and Max
            // (2,2,0).
            Min = bounds.center - transform.position - bounds.size / 2f;
            Max = bounds.center - transform.position + bounds.size / 2f;
        } else {
            Debug.LogError("You set a gameobject as sprite level component, but couldn't find a sprite component in it");
        }
    }
}
