/*
 * Serializable data for one character: a list of level rows plus the purchase and upgrade
 * operations. The current level is read from saved progress and clamped into the range of Levels,
 * and every Current and Next property indexes Levels with it, so Levels must not be empty. Each
 * operation first stores a callback. It then either finishes at once (item or wooden-fish payment)
 * or registers a private method as the payment success handler. That private method saves progress
 * and then invokes the stored callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
	/// <summary>
	/// 一个角色的某个等级的详细信息
	/// </summary>
	[Serializable]
	public class CharacterLevel
	{
		/// <summary>
		/// This is the cost of reaching this row's level; NumOfWoodenfishToUpgrade reads it from
		/// the row after the current one.
		/// </summary>
		public int NumOfWoodenfishToUpgrade;
		public int Health;  //生命值
		public float SpecialSkillValue;  //特殊技能数值(如金刚护体的保护时间，佛光普照的威力)
		public float SkySkillValue; //天地技能数值(如天盾)
		public float AdditionalCoinPercentage;  // 加成百分比
	}
	
	[Serializable]
	public class CharacterConfig
	{
		/// <summary>
		/// Real-money single-level upgrades need a current level index of at least this value.
		/// </summary>
		public const int StartingLevelToUpgradeWithRealMoney = 1; //可以用充值升级的最低等级
		
		public CharacterType Type; //角色类型
		public string Name;

		public string NameID;
		
		public bool IsAvailable;
		public string PrefabName;
		public CostumeType DefaultCostumeType;
		public string IconSpriteName;  // 显示在游戏中的选择角色菜单
		public string HeadIconSpriteName; //显示在游戏中的头顶
		public string AvatarSpriteName; // 显示在角色相关的页面，如颜色选择，角色选择
		public string Price;  // 价格
		public string PriceID;

		public string Description;//描述
		public string DescriptionID;//描述
		public string formattedPrice;
		public string formattedPriceID;

		public string ID;// 角色id
		public int NumofGemNeedToUnlock;//解锁需要宝石
		
		// Unlock with item
		public bool IsItemToUnlockConsumable; //解锁是否消耗道具
		public int NumOfItemsToUnlock; //可选项， 道具解锁
		public string ItemSpriteNameToUnlock;//道具icon
		public string ItemDescriptionToUnlock;//道具描述

		public int NumOfCoinsToTriggerSkill; //多少铜钱出发技能
		public List<CostumeConfig> Costumes;//外观设置

		public List<CharacterLevel> Levels;//不同等级的详细数据
		public float YPosition; //略高于shadow的y轴，避免上下移动时重叠
		public float Scale; //角色模型缩放比例
		public string Personality;
		
		private Action _onPurchaseCharacterSucceeded;
		private Action _onPurchaseUpgradeSucceeded;

		public CharacterConfig(string name, string prefabName)
		{
			Name = name;
			PrefabName = prefabName;
			Costumes = new List<CostumeConfig>(); 
		}
		
		/// <summary>
		/// Levels are indexed from 0, so 4 rows give a maximum level of 3.
		/// </summary>
		public int MaxLevel { get { return Levels.Count - 1; } }
		/// <summary>
		/// Example: with 4 rows, a saved level of 7 reads as 3 and a negative saved level reads as
		/// 0.
		/// </summary>
		public int CurrentLevel { get { return Mathf.Clamp(PlayerPreservation.GetCharacterLevel(Type), 0, MaxLevel); } }
		public CharacterLevel CurrentLevelData { get { return Levels[CurrentLevel]; } }
		public int CurrentFullHealth { get { return Levels[CurrentLevel].Health; } }
		/// <summary>
		/// At the maximum level the Next values fall back to the current ones, and the Added values
		/// are 0.
		/// </summary>
		public int NextFullHealth { get { return IsMaxLevel ? CurrentFullHealth : Levels[CurrentLevel + 1].Health; } }
		public float CurrentAdditonalCoinPercentage { get { return Levels[CurrentLevel].AdditionalCoinPercentage; } }
		public float NextAdditionalCoinPercentage { get { return IsMaxLevel ? CurrentAdditonalCoinPercentage : Levels[CurrentLevel + 1].AdditionalCoinPercentage; } }
		public float CurrentSkySkillValue { get { return Levels[CurrentLevel].SkySkillValue; } }
		/// <summary>
		/// Example: sky values of 2.0 at the current level and 2.5 at the next give 0.5.
		/// </summary>
		public float SkySkillAddedValue { get { return IsMaxLevel ? 0.0f : Levels[CurrentLevel + 1].SkySkillValue - Levels[CurrentLevel].SkySkillValue; } }
		public float CurrentSpecialSkillValue { get { return Levels[CurrentLevel].SpecialSkillValue; } }
		public float SpecialSkillAddedValue { get { return IsMaxLevel ? 0.0f : Levels[CurrentLevel + 1].SpecialSkillValue - Levels[CurrentLevel].SpecialSkillValue; } }
		public int NumOfWoodenfishToUpgrade { get { return IsMaxLevel ? 0 : Levels[CurrentLevel + 1].NumOfWoodenfishToUpgrade; } }
		/// <summary>
		/// Indexed by the current level, not the next one as NumOfWoodenfishToUpgrade is.
		/// </summary>
		public int RealMoneyPriceToUpgrade { get { return IsMaxLevel ? 0 : IapProduct.RealMoneyPricesToUpgrade[CurrentLevel]; } }
		public bool IsMaxLevel { get { return CurrentLevel == MaxLevel; } }
		
		/// <summary>
		/// 使用钱买角色
		/// </summary>
		/// <param name="onBuyCharacterSucceeded"></param>
		public void PurchaseWithRealMoney(Action onBuyCharacterSucceeded)
		{
			// The callback is stored even when no purchase can start, in which case nothing else
			// happens.
			_onPurchaseCharacterSucceeded = onBuyCharacterSucceeded;
			if (Iap.Delegate.CheckIfCanPurchaseNow())
			{
				// The success handler is set before the purchase starts, so it is in place when
				// the payment completes.
				Iap.Delegate.OnPurchaseSucceeded = Purchase;
				Iap.Delegate.StartPurchase(ID, 1, 0);
			}
		}
		
		/// <summary>
		///  使用角色自身的能力去解锁
		/// </summary>
		/// <param name="onBuyCharacterSucceeded"></param>
		/// <returns></returns>
		public bool TryPurchaseWithItem(Action onBuyCharacterSucceeded = null)
		{
			_onPurchaseCharacterSucceeded = onBuyCharacterSucceeded;
			ICharacterDelegate character = CharacterDelegateFactory.Get(Type);
			// Counts come from the type's delegate. When the items are not consumable, owning
			// enough of them is sufficient and nothing is subtracted.
			if (character.CurrentNumOfItemsToUnlockCharacter >= NumOfItemsToUnlock)
			{
				if (IsItemToUnlockConsumable)
				{
					character.CurrentNumOfItemsToUnlockCharacter -= NumOfItemsToUnlock;
					PlayerPreservation.Save();
				}
				Purchase();
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// 使用游戏内货币提升等级
		/// </summary>
		/// <param name="onUpgradeSucceeded"></param>
		/// <returns></returns>
		public bool TryUpgradeToNextLevelWithWoodenfish(Action onUpgradeSucceeded = null)
		{
			_onPurchaseUpgradeSucceeded = onUpgradeSucceeded;
			// At the maximum level the price is 0, so a non-negative count passes the check and
			// the saved level goes one past MaxLevel; CurrentLevel clamps it back when read.
			int price = NumOfWoodenfishToUpgrade;
			if (PlayerPreservation.CurrentNumOfWoodenfish >= price)
			{
				// The subtraction is saved only by the Save call inside UpgradeToNextLevel.
				PlayerPreservation.CurrentNumOfWoodenfish -= price;
				UpgradeToNextLevel();
				TalkingDataUtil.ConsumeCoin(Name, 1, price);
				return true;
			}

			// The alert appears only when the real-money path is not available; otherwise the
			// method returns false without any message.
			if (!CanUpgradeToNextLevelWithRealMoney())
			{
				MonoSingleton<AlertManager>.Instance.AlertOk("no enough woodenfish!", LocalizedStrings.OK);
			}
			return false;
		}

		/// <summary>
		/// 该角色是否可以使用充值的钱升级
		/// </summary>
		/// <returns></returns>
		public bool CanUpgradeToNextLevelWithRealMoney()
		{
			return (CurrentLevel >= StartingLevelToUpgradeWithRealMoney && !IsMaxLevel);
		}
		public void UpgradeToNextLevelWithRealMoney (Action onUpgradeSucceeded)
		{
			_onPurchaseUpgradeSucceeded = onUpgradeSucceeded;
			if (CanUpgradeToNextLevelWithRealMoney() && Iap.Delegate.CheckIfCanPurchaseNow())
			{
				Iap.Delegate.OnPurchaseSucceeded = UpgradeToNextLevel;
				// The product ID ends in the next level counted from 1. Example: at level index 1
				// the next level is index 2, so the suffix is 3.
				Iap.Delegate.StartPurchase(String.Format("{0}{1}",IapProduct.UpgradeProductID ,CurrentLevel + 2), 1, 0);
				
			}
		}
		
		public void FullUpgradeWithRealMoney (Action onUpgradeSucceeded)
		{
			_onPurchaseUpgradeSucceeded = onUpgradeSucceeded;
			if (!IsMaxLevel && Iap.Delegate.CheckIfCanPurchaseNow())
			{
				Iap.Delegate.OnPurchaseSucceeded = FullUpgrade;
				Iap.Delegate.StartPurchase(IapProduct.FullUpgradeProductID, 1, 0);
			}
		}

		private void Purchase()
		{
			// The shared completion for both the item path and the real-money path.
			PlayerPreservation.SetCharacterPurchased(Type);
			PlayerPreservation.Save();
			if (_onPurchaseCharacterSucceeded != null)
			{
				_onPurchaseCharacterSucceeded();
			}
		}

		private void UpgradeToNextLevel()
		{
			// CurrentLevel is read at the moment the payment completes.
			PlayerPreservation.SetCharacterLevel(Type, CurrentLevel + 1);
			PlayerPreservation.Save();
			if (_onPurchaseUpgradeSucceeded != null)
			{
				_onPurchaseUpgradeSucceeded();
			}
		}
		
		private void FullUpgrade()
		{
			PlayerPreservation.SetCharacterLevel(Type, MaxLevel);
			PlayerPreservation.Save();
			if (_onPurchaseUpgradeSucceeded != null)
			{
				_onPurchaseUpgradeSucceeded();
			}
		}
	}

}
