/*
 * Player actions with fixed values 0 to 6. None (-1) means no action.
 */
namespace Garlalor.WarriorMonk
{
    public enum PlayerActionType
    {
        None = -1,
        Jump = 0,
        Glide = 1,
        Stomp = 2,
        Rocket = 3,
        BigJumpFromDrum = 4,
        BigJumpFromFrog = 5,
        StampOnRobot = 6
    }
}
