/*
 * Gameplay role of a level component, such as obstacles, coins, platforms, checkpoints or exits.
 */
namespace Garlalor.WarriorMonk
{
    public enum LevelComponentSubtype
    {
        None,
        Box,
        Spike,
        Spikeweed,
        Coin,
        Complex,
        CheckPoint,
        OneWayPlatform,
        Exit,
        TunnelSpike,
        // 表现类装饰物
        Decoration
    }
}
