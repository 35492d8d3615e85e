/*
 * Lists every shop entry by kind, together with one shared sprite collection for icons. It holds
 * data only and builds no lookups.
 */
using System.Collections.Generic;
using Garlalor.WarriorMonk;
using UnityEngine;

public class ShopItemsConfig : ScriptableObject {
	[SerializeField]
	public List<PowerupItemConfig> PowerupItems;
	[SerializeField]
	public List<ConsumableItemConfig> ConsumableItems;
	[SerializeField]
	public List<WoodenfishPackageConfig> WoodenfishPackageItems;
	[SerializeField]
	public List<GemPackageConfig> GemPackageItems;
	[SerializeField]
	public List<FreeCoinsPackageConfig> FreeCoinsPackageItems;
	[SerializeField]
	public List<SpecialIapPackageConfig> SppecialIapPackageItems;
	[SerializeField]
	public List<ItemPack> ItemPacks;
	[SerializeField]
	public List<InstantItem> InstantItems;
	[SerializeField]
	public tk2dSpriteCollectionData IconSpriteColleciton;
}
