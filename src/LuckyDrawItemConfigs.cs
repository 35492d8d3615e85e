/*
 * Builds the prize list for one lucky draw and picks a weighted random prize from it. OnEnable
 * groups the serialized items by reward type. InitItems then fills the current list with every
 * coin and consumable prize plus two random picks from the other categories, sorts the list, turns
 * each weight into a probability and builds the randomizer. PickupRandomItem and PickupRandomIndex
 * only give results after InitItems has run. Probabilities and trial icons are written onto the
 * shared item and reward assets, so every holder of those assets sees the latest draw's values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using Garlalor.Utils;
using Garlalor.WarriorMonk;

public class LuckyDrawItemConfigs : ScriptableObject {
	[SerializeField]
	public List<LuckyDrawItemConfig> LuckyDrawItems;

	/// <summary>
	/// Filled once in OnEnable. Items whose Reward is null never enter it, so they are never
	/// offered.
	/// </summary>
	private Dictionary<RewardItemType, List<LuckyDrawItemConfig>> _typeToItems;

	/// <summary>
	/// Rebuilt on each InitItems call. The list InitItems returns and the read-only view both refer
	/// to this same list.
	/// </summary>
	private List<LuckyDrawItemConfig> _currentItems;

	public ReadOnlyCollection<LuckyDrawItemConfig> CurrentItems
	{ get { return _currentItems.AsReadOnly(); } }

	private ElementsRandomizer<LuckyDrawItemConfig> _randomizer;

	public List<LuckyDrawItemConfig> InitItems()
	{
		InitItemList();
		InitProbabilityAndRandomizer();

		return _currentItems;
	}
	
	/// <summary>
	/// Finds the picked item's position in the current list by reference. Returns 0 when no
	/// randomizer exists yet or the item is not found.
	/// </summary>
	public int PickupRandomIndex()
	{
		LuckyDrawItemConfig item = PickupRandomItem();
		if (item != null)
		{
			for (int i = 0; i < _currentItems.Count; ++i)
			{
				if (_currentItems[i] == item)
					return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Returns null until InitItems has built the randomizer.
	/// </summary>
	public LuckyDrawItemConfig PickupRandomItem()
	{
		if (_randomizer != null)
		{
			return _randomizer.Get ();
		}
		return null;
	}
	
	private void OnEnable ()
	{
		_typeToItems = new Dictionary<RewardItemType, List<LuckyDrawItemConfig>>();
		foreach (LuckyDrawItemConfig item in LuckyDrawItems) 
		{
			if (item.Reward != null)
			{
				List<LuckyDrawItemConfig> list;
				if (!_typeToItems.TryGetValue(item.Reward.Type, out list))
				{
					list = new List<LuckyDrawItemConfig>();
					_typeToItems.Add(item.Reward.Type, list);
				}
				list.Add(item);
			}
		}
		// Created here and only cleared in InitItemList, so OnEnable must run before InitItems.
		_currentItems = new List<LuckyDrawItemConfig>();
	}
	
	private void InitItemList()
	{
		_currentItems.Clear();
		if (_typeToItems.ContainsKey(RewardItemType.RewardCoin))
		{
			foreach (var item in _typeToItems[RewardItemType.RewardCoin])
			{
				_currentItems.Add(item);
			}
		}
		if (_typeToItems.ContainsKey(RewardItemType.RewardConsumable))
		{
			foreach (var item in _typeToItems[RewardItemType.RewardConsumable])
			{
				_currentItems.Add(item);
			}
		}
		List<LuckyDrawItemConfig> otherItems = GatherOtherItems();
		// With fewer than two extra candidates, none are added, not even one.
		if (otherItems.Count >= 2)
		{
			for (int i = 0; i < 2; ++i)
			{
				// Removing each pick keeps the two extras distinct.
				int idx = UnityEngine.Random.Range(0, otherItems.Count);
				_currentItems.Add(otherItems[idx]);
				otherItems.RemoveAt(idx);
			}
		}
		_currentItems.Sort(new LuckyDrawItemSorter());
	}
	
	private void InitProbabilityAndRandomizer()
	{
		NormalizeProbabilities();
		
		List<float> probabilities = new List<float>();
		// Collects the probability of every item except the last one.
		for (int i = 0; i < _currentItems.Count - 1; ++i)
		{
			probabilities.Add(_currentItems[i].Probability);
		}
		_randomizer = new ElementsRandomizer<LuckyDrawItemConfig>(_currentItems.ToArray(),
		                                                          probabilities.ToArray(),
		                                                          false);
	}
	
	private List<LuckyDrawItemConfig> GatherOtherItems ()
	{
		List<LuckyDrawItemConfig> otherItems = new List<LuckyDrawItemConfig>();
		if (_typeToItems.ContainsKey(RewardItemType.RewardContinuousPowerup))
		{
			foreach (var item in _typeToItems[RewardItemType.RewardContinuousPowerup])
			{
				otherItems.Add (item);
			}
		}
		if (_typeToItems.ContainsKey(RewardItemType.RewardNoCoinConsumptionInLevel))
		{
			foreach (var item in _typeToItems[RewardItemType.RewardNoCoinConsumptionInLevel])
			{
				otherItems.Add (item);
			}
		}
		if (_typeToItems.ContainsKey(RewardItemType.RewardCharacterTrial))
		{
			List<CharacterConfig> lockedCharacters = CharacterManager.Instance.GetLockedCharacters();
			
			List<LuckyDrawItemConfig> itemInThisCategory = _typeToItems[RewardItemType.RewardCharacterTrial];
			if (lockedCharacters.Count > 0 && itemInThisCategory != null && itemInThisCategory.Count > 0)
			{
				// Only the first character-trial item is used. Its icon is swapped to a randomly
				// chosen locked character, and the category is skipped when no character is
				// locked.
				LuckyDrawItemConfig character = itemInThisCategory[0];
				CharacterConfig picked = lockedCharacters[UnityEngine.Random.Range(0, lockedCharacters.Count)];
				character.Reward.IconSpriteID = character.Reward.IconSpriteColleciton.GetSpriteIdByName(picked.IconSpriteName);
				otherItems.Add (character);
			}
		}
		if (_typeToItems.ContainsKey(RewardItemType.RewardCostumeTrial))
		{
			List<CostumeConfig> lockedCostumes = CharacterManager.Instance.GetLockedCostumes();
			
			List<LuckyDrawItemConfig> itemInThisCategory = _typeToItems[RewardItemType.RewardCostumeTrial];
			if (lockedCostumes.Count > 0 && itemInThisCategory != null && itemInThisCategory.Count > 0)
			{
				// Same as for characters, using a random locked costume.
				LuckyDrawItemConfig costume = itemInThisCategory[0];
				CostumeConfig picked = lockedCostumes[UnityEngine.Random.Range(0, lockedCostumes.Count)];
				costume.Reward.IconSpriteID = costume.Reward.IconSpriteColleciton.GetSpriteIdByName(picked.IconSpriteName);
				otherItems.Add (costume);
			}
		}
		return otherItems;
	}
	
	/// <summary>
	/// Scales weights so they sum to 1: weights 2, 3 and 5 give a sum of 10 and probabilities 0.2,
	/// 0.3 and 0.5.
	/// </summary>
	private void NormalizeProbabilities()
	{
		float sum = 0;
		foreach(LuckyDrawItemConfig item in _currentItems)
		{
			sum += item.ProbabilityWeight;
		}
		foreach(LuckyDrawItemConfig item in _currentItems)
		{
			item.Probability = item.ProbabilityWeight / sum;
		}
	}
}
