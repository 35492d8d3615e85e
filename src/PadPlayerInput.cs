/*
 * Gives pad input whose IsJumping is always false; its events come from PlayerInputBase.
 */
using UnityEngine;
using Garlalor.Utils;
using Garlalor.WarriorMonk;

public class PadPlayerInput : PlayerInputBase {

    private PadController _padController;

    public override bool IsJumping {
        get {
            return false;
        }
    }
}
