/*
 * Serves shop item definitions from a ShopItemsConfig asset assigned in the inspector and answers
 * purchase questions against the player's saved balances. OnAwake indexes powerups, consumables,
 * special packages and item packs by type. The Get…Config methods read those maps and return null
 * for unknown types, while the list properties expose read-only views straight from the asset. The
 * counting methods compare the woodenfish or gem totals from PlayerPreservation with item prices
 * to tell how many things the player could buy now.
 */
using Garlalor.WarriorMonk;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Garlalor.ExtensionMethods;
using UnityEngine;

public class ItemManager : MonoSingleton<ItemManager>
{
    [SerializeField]
    private ShopItemsConfig _itemsConfig;

    private Dictionary<PowerupType, PowerupItemConfig> _powerupConfigs;
    private Dictionary<ConsumableType, ConsumableItemConfig> _consumableConfigs;
    private Dictionary<SpecialIapPackageType, SpecialIapPackageConfig> _specialPackages;
    private Dictionary<ItemPackType, ItemPack> _itemPacks;

    public ReadOnlyCollection<PowerupItemConfig> Powerups
    {
        get
        {
            // Each list property wraps the asset's list in a read-only view, so later edits to
            // those lists show through.
            return _itemsConfig.PowerupItems.AsReadOnly();
        }
    }

    public ReadOnlyCollection<ConsumableItemConfig> Consumables
    {
        get
        {
            return _itemsConfig.ConsumableItems.AsReadOnly();
        }
    }

    public ReadOnlyCollection<WoodenfishPackageConfig> WoodenfishPackages
    {
        get
        {
            return _itemsConfig.WoodenfishPackageItems.AsReadOnly();
        }
    }

    public ReadOnlyCollection<GemPackageConfig> GemPackages
    {
        get
        {
            return _itemsConfig.GemPackageItems.AsReadOnly();
        }
    }

    public ReadOnlyCollection<FreeCoinsPackageConfig> FreeCoinsPackages
    {
        get
        {
            return _itemsConfig.FreeCoinsPackageItems.AsReadOnly();
        }
    }

    public ReadOnlyCollection<SpecialIapPackageConfig> SpecialIapPackages
    {
        get
        {
            return _itemsConfig.SppecialIapPackageItems.AsReadOnly();
        }
    }

    public ReadOnlyCollection<ItemPack> ItemPacks
    {
        get
        {
            return _itemsConfig.ItemPacks.AsReadOnly();
        }
    }

    public ReadOnlyCollection<InstantItem> InstantItems
    {
        get
        {
            return _itemsConfig.InstantItems.AsReadOnly();
        }
    }

    public bool HasFreeCoinPackageToGet()
    {
        // Returns true at the first package not yet marked purchased; an empty package list gives
        // false.
        foreach (var package in _itemsConfig.FreeCoinsPackageItems)
        {
            if (!PlayerPreservation.IsFreeCoinsPackagePurchased(package.Type))
            {
                return true;
            }
        }
        return false;
    }

    public int GetNumOfPowerupTypeToBuy()
    {
        int numOfPowerupToBuy = 0;
        // Counts powerup types whose next level is affordable, not how many levels could be
        // bought. At level 2 with 600 woodenfish and a level-3 price of 500, a powerup counts as
        // 1. Powerups at max level are skipped before their price is read.
        foreach (var powerup in _itemsConfig.PowerupItems)
        {
            int level = PlayerPreservation.GetPowerupLevel(powerup.Type);
            if (!powerup.ReachMaxLevel(level))
            {
                int upgradePrice = powerup.GetLevelPrice(level + 1);
                if (PlayerPreservation.CurrentNumOfWoodenfish >= upgradePrice)
                {
                    numOfPowerupToBuy++;
                }
            }
        }
        return numOfPowerupToBuy;
    }

    public bool CanBuyConsumable(ConsumableType type)
    {
        // Compares against the dynamic price rather than a fixed one; gems equal to the price
        // count as affordable.
        if (PlayerPreservation.CurrentNumOfGem >= GetConsumableConfig(type).GetDynamicPrice())
            return true;
        else
            return false;
    }

    public bool ShouldPromptUserToBuyConsumable(ConsumableType type)
    {
        // Prompts only when the player could afford the consumable and currently holds none of it.
        return CanBuyConsumable(type) && PlayerPreservation.GetConsumableCount(type) == 0;
    }

    public int GetNumOfConsumableTypesToBuy()
    {
        int numOfConsumablesToBuy = 0;
        foreach (var consumable in _itemsConfig.ConsumableItems)
        {
            // Each affordable consumable type counts once, however many of it the player already
            // owns.
            if (PlayerPreservation.CurrentNumOfGem >= consumable.GetDynamicPrice())
            {
                numOfConsumablesToBuy++;
            }
        }
        return numOfConsumablesToBuy;
    }

    public PowerupItemConfig GetPowerupConfig(PowerupType type)
    {
        // Lookups return null instead of throwing for types missing from the config.
        if (_powerupConfigs.ContainsKey(type))
        {
            return _powerupConfigs[type];
        }
        return null;
    }

    public ConsumableItemConfig GetConsumableConfig(ConsumableType type)
    {
        if (_consumableConfigs.ContainsKey(type))
        {
            return _consumableConfigs[type];
        }
        return null;
    }

    public SpecialIapPackageConfig GetSpecialPackageConfig(SpecialIapPackageType type)
    {
        if (_specialPackages.ContainsKey(type))
        {
            return _specialPackages[type];
        }
        return null;
    }

    public ItemPack GetItemPack(ItemPackType type)
    {
        if (_itemPacks.ContainsKey(type))
        {
            return _itemPacks[type];
        }
        return null;
    }

    public tk2dSpriteCollectionData IconSpriteCollection
    {
        get
        {
            return _itemsConfig.IconSpriteColleciton;
        }
    }

    public string GetMessageWhenNoEnoughCoins()
    {
        // Returns a fixed localized string; no balance is checked.
        return LocalizedStrings.POPUP_NO_ENOUGH_COINS;
    }

    protected override void OnAwake()
    {
        _powerupConfigs = new Dictionary<PowerupType, PowerupItemConfig>();
        _consumableConfigs = new Dictionary<ConsumableType, ConsumableItemConfig>();
        _specialPackages = new Dictionary<SpecialIapPackageType, SpecialIapPackageConfig>();
        _itemPacks = new Dictionary<ItemPackType, ItemPack>();

        foreach (var powerups in _itemsConfig.PowerupItems)
        {
            // Add throws ArgumentException if the config lists the same type twice, which stops
            // the rest of this method.
            _powerupConfigs.Add(powerups.Type, powerups);
        }

        foreach (var consumable in _itemsConfig.ConsumableItems)
        {
            _consumableConfigs.Add(consumable.Type, consumable);
        }

        // Free coin, woodenfish and gem packages and instant items are not indexed; they are
        // reachable only through the list properties.
        foreach (var package in _itemsConfig.SppecialIapPackageItems)
        {
            _specialPackages.Add(package.Type, package);
        }

        foreach (var package in _itemsConfig.ItemPacks)
        {
            _itemPacks.Add(package.Type, package);
        }
    }
}
