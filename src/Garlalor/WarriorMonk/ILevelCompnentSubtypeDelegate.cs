/*
 * Rebuilds a level component from its config for one subtype.
 */
namespace Garlalor.WarriorMonk
{
    public interface ILevelCompnentSubtypeDelegate
    {
        void Rebuild(LevelComponentConfig config);
    }
}
