/*
 * Special in-app purchase packages. Values start at 1.
 */
namespace Garlalor.WarriorMonk
{
    public enum SpecialIapPackageType
    {
        WinterCostume = 1
    }
}
