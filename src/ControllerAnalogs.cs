/*
 * Gamepad analog inputs: X and Y for two sticks, plus two triggers.
 */
using UnityEngine;

public enum ControllerAnalogs
{
    LEFTX,
    LEFTY,
    RIGHTX,
    RIGHTY,
    LEFTTRIGGER,
    RIGHTTRIGGER
}
