/*
 * Fills a shop item card from an untyped data object.
 */
namespace Garlalor.WarriorMonk
{
    public interface IShopItemUIDelegate
    {
        void ConfigureCard( ShopItemCard card, object data );
    }
}
