/*
 * How a level component is built: sprite, group, mesh, rope or water.
 */
namespace Garlalor.WarriorMonk
{
    public enum LevelComponentType
    {
        None,
        Sprite,
        Group,
        Mesh,
        Rope,
        Water
    }
}
