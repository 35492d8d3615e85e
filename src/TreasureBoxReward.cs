/*
 * Shows a row of treasure boxes and opens the unopened ones one by one; each opening is followed
 * by a reward alert whose callback starts the next. SetWindowData must run before OpenTreasureBox,
 * because it stores the level, key count and already-opened count that the chain reads.
 */
using System.Collections;
using System.Collections.Generic;
using Garlalor.WarriorMonk;
using UnityEngine;

public class TreasureBoxReward : MonoBehaviour
{
	[SerializeField]
	private List<Animation> _treasureBoxes;

	private FiniteLevel _currentFiniteLevel;

	private int _keysNumber;

	private int _boxAlreayOpened;

	private int _currentOpeningBoxIndex;

	public void SetWindowData(int boxAlreayOpened, int keysNumber, FiniteLevel currentLevel)
	{
		_currentFiniteLevel = currentLevel;
		_boxAlreayOpened = boxAlreayOpened;
		_keysNumber = keysNumber;
		for (int i = 0; i < _boxAlreayOpened; i++)
		{
			SetTreasureBoxOpened(_treasureBoxes[i]);
		}
	}

	public void OpenTreasureBox()
	{
		_currentOpeningBoxIndex = _boxAlreayOpened;
		StartCoroutine(OpenNextTreasureBox());
	}

	private void OnEnable()
	{
		// Boxes below the key count show as opened and the rest as idle, so _treasureBoxes needs
		// at least _keysNumber entries.
		for (int i = 0; i < _keysNumber; i++)
		{
			SetTreasureBoxOpened(_treasureBoxes[i]);
		}
		for (int j = _keysNumber; j < _treasureBoxes.Count; j++)
		{
			SetTreasureBoxClosed(_treasureBoxes[j]);
		}
	}

	private IEnumerator OpenNextTreasureBox()
	{
		// Ends the chain once the index reaches the key count; e.g. with one box opened and three
		// keys, boxes 1 and 2 open, and Rewards needs an entry for each.
		if (_currentOpeningBoxIndex < _keysNumber)
		{
			// UI input stays off for the 0.8 second opening wait, while the Open clip plays at
			// half speed.
			tk2dUIManager.Instance.InputEnabled = false;
			PlayerOpenBoxAnim(_treasureBoxes[_currentOpeningBoxIndex]);
			yield return new WaitForSeconds(0.8f);
			tk2dUIManager.Instance.InputEnabled = true;
			GetReward(_currentFiniteLevel.ConfigData.Rewards[_currentOpeningBoxIndex]);
		}
	}

	private void GetReward(RewardItem item)
	{
		MonoSingleton<AlertManager>.Instance.AlertReward(item.Config, item.RewardNumber, delegate
		{
			_currentOpeningBoxIndex++;
			base.StartCoroutine(OpenNextTreasureBox());
		});
	}

	private void SetTreasureBoxOpened(Animation _treasureBox)
	{
		_treasureBox.Play("Opened");
	}

	private void PlayerOpenBoxAnim(Animation _treasureBox)
	{
		_treasureBox["Open"].speed = 0.5f;
		_treasureBox.Play("Open");
	}

	private void SetTreasureBoxClosed(Animation _treasureBox)
	{
		_treasureBox.Play("Idle");
	}
}
