/*
 * Difficulty levels. None is -1, and Casual is 4, after Insane.
 */
namespace Garlalor.WarriorMonk
{
    public enum LevelDifficulty
    {
        None   = -1,
        Easy   = 0,
        Medium = 1,
        Hard   = 2,
        Insane = 3,
        Casual = 4
    }
}
