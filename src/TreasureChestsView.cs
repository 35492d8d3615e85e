/*
 * Shows a row of treasure chests plus a giant chest and opens them one at a time. SetWindowData
 * stores the counts and marks already-opened chests. OpenTreasureChest then starts a chain: each
 * chest plays its opening and grants its reward through an alert. The alert's callback opens the
 * next chest, until no keyed chest or eligible giant chest remains.
 */
using UnityEngine;
using System.Collections;
using Garlalor;
using Garlalor.WarriorMonk;
using System.Collections.Generic;

public class TreasureChestsView : MonoBehaviour
{
	[SerializeField]
	private List<tk2dSprite> _treasureChests;
	[SerializeField]
	private tk2dSprite _giantTreasureChest;
	[SerializeField]
	private AudioClip _rewardAudio;
	private FiniteLevel _currentFiniteLevel;
	private int _keysNumber;
	private int _chestAlreayOpened;
	private int _currentOpeningChestIndex;
	private bool _giantChestAlreadyOpened = false;
	private bool _shouldOpenGiantChestThisTime = false;

	public void SetWindowData(int boxAlreayOpened, int keysNumber, bool hasGiantChestAlreadyOpened, bool shouldOpenGiatChestThisTime, FiniteLevel currentLevel)
	{
		_currentFiniteLevel = currentLevel;
		_chestAlreayOpened = boxAlreayOpened;
		_keysNumber = keysNumber;
		_giantChestAlreadyOpened = hasGiantChestAlreadyOpened;
		_shouldOpenGiantChestThisTime = shouldOpenGiatChestThisTime;
		// _treasureChests must hold at least boxAlreayOpened and keysNumber entries, or indexing
		// here and on enable throws.
		for(int i = 0; i < boxAlreayOpened; i++)
		{
			SetTreasureChestOpened(_treasureChests[i]);
		}
		if(_giantChestAlreadyOpened)
		{
			SetTreasureChestOpened(_giantTreasureChest);
		}
		else
		{
			SetTreasureChestLocked(_giantTreasureChest);
		}
	}

	public void OpenTreasureChest()
	{
		_currentOpeningChestIndex = _chestAlreayOpened;
		StartCoroutine(OpenNextTreasureChest());
	}

	void OnEnable()
	{
		UpdateTreasreChests();
	}

	private void UpdateTreasreChests()
	{
		for(int i = 0; i < _keysNumber; i++)
		{
			SetTreasureChestOpened(_treasureChests[i]);
		}
		for(int i = _keysNumber; i < _treasureChests.Count; i++)
		{
			SetTreasureChestLocked(_treasureChests[i]);
		}
		if(_giantChestAlreadyOpened)
		{
			SetTreasureChestOpened(_giantTreasureChest);
		}
		else
		{
			SetTreasureChestLocked(_giantTreasureChest);
		}
	}

	private IEnumerator OpenNextTreasureChest()
	{
		tk2dSprite treasureChestToOpen = null;
		int rewardIndex = 0;
		// Example: 1 already opened and 3 keys opens chest 1 with reward 1, then chest 2 with
		// reward 2, then the giant chest with reward 3 if flagged and not yet opened; otherwise
		// the chain stops.
		if(_currentOpeningChestIndex < _keysNumber)
		{
			treasureChestToOpen = _treasureChests[_currentOpeningChestIndex];
			rewardIndex = _currentOpeningChestIndex;
		}
		else if(!_giantChestAlreadyOpened && _shouldOpenGiantChestThisTime)
		{
			treasureChestToOpen = _giantTreasureChest;
			rewardIndex = 3;
			// Marked at once so a later step in the chain can't pick the giant chest again.
			_giantChestAlreadyOpened = true;
		}
		if(treasureChestToOpen != null)
		{
			// UI input is off during the 0.5 s opening and the 0.2 s pause after it.
			tk2dUIManager.Instance.InputEnabled = false;
			yield return StartCoroutine(PlayerOpenTreasureChest(treasureChestToOpen));
			yield return new WaitForSeconds(0.2f);
			tk2dUIManager.Instance.InputEnabled = true;
            SetTreasureChestOpened(treasureChestToOpen);
            GetReward(_currentFiniteLevel.ConfigData.Rewards[rewardIndex]);
		}
	}

	private void GetReward(RewardItem item)
	{
		AudioManager.Instance.PlayUIAudio(_rewardAudio, 1f);
		AlertManager.Instance.AlertReward(item.Config, item.RewardNumber, () =>
			{
				_currentOpeningChestIndex++;
				StartCoroutine(OpenNextTreasureChest());
			});
	}

	private void SetTreasureChestOpened(tk2dSprite treasureChest)
	{
		treasureChest.SetSprite("TreasureChest_Empty");
	}


	private IEnumerator PlayerOpenTreasureChest(tk2dSprite treasureChest)
	{
		yield return new WaitForSeconds(0.5f);
		treasureChest.SetSprite("TreasureChest_Full");
	}

	private void SetTreasureChestLocked(tk2dSprite treasureChest)
	{
		treasureChest.SetSprite("TreasureChest_Lock");
	}
}
