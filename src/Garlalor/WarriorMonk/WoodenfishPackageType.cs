/*
 * Woodenfish package sizes, numbered 0 to 3 from small to super.
 */
namespace Garlalor.WarriorMonk
{
    public enum WoodenfishPackageType
    {
        W_Small     = 0,
        W_Medium    = 1,
        W_Big       = 2,
        W_Super     = 3
    }
}
