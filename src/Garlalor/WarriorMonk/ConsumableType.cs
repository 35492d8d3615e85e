/*
 * Consumable items. None is -1, so real items count up from 0.
 */
namespace Garlalor.WarriorMonk
{
    public enum ConsumableType
    {
        None             = -1,
        BuddhaPalmSimple = 0,
        BuddhaPalmDouble,
        WalkOnWater,
        GoldenBellMantle,
        FireCracker,
        LifeCharge,
        Rush,
        PermanentLife
    }
}
