/*
 * Layer numbers 0 to 7 for parallax, UI, popups and ground, and for the player and ghost player
 * with their triggerable counterparts.
 */
namespace Garlalor.WarriorMonk
{
    public enum UnityLayer
    {
        Parallax            = 0,
        tkUI                = 1,
        Popup = 2,
        Player              = 3,
        PlayerTriggerable   = 4,
        Ground              = 5,
        GhostPlayer         = 6,
        GhostPlayerTriggerable = 7,
    }
}
