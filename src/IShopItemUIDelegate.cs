/*
 * Contract a shop delegate fulfils to fill a card from untyped config data.
 */
using UnityEngine;

public interface IShopItemUIDelegate 
{
    void ConfigureCard(ShopItemCard card, object data);
}
