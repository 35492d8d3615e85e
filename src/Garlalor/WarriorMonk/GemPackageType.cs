/*
 * Gem package sizes, from Pile up to Mega.
 */
namespace Garlalor.WarriorMonk
{
    public enum GemPackageType
    {
        Gem_Pile,
        Gem_Small,
        Gem_Medium,
        Gem_Big,
        Gem_Super,
        Gem_Mega
    }
}
