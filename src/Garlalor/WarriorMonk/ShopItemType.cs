/*
 * Kinds of item the shop offers, including coin packages.
 */
namespace Garlalor.WarriorMonk
{
    public enum ShopItemType
    {
        Powerup,
        Consumable,
        Character,
        Constume,
        CoinsPackage
    }
}
