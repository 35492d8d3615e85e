/*
 * Works as a one-time collectible for the finite game mode. A living player who touches it adds to
 * their finite collection, hears the pickup sound and has this object's world position recorded in
 * the current FiniteGameMode, and then the object hides. When its level component becomes active,
 * it stays hidden if that position is already recorded. Its 3D audio source is registered with
 * AudioManager while the object is enabled.
 */
using UnityEngine;

using Garlalor.WarriorMonk;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(BoxCollider))]
public class FiniteLevelCollection : PlayerTriggerable
{
	AudioSource _audioSource;
	
	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (player.Model.IsDead)
			return;

		player.Model.IncreaseFiniteCollection();
		player.Audios.PlayGoldenleafPickup();
		
		FiniteGameMode curGame = InGameData.CurrentGame as FiniteGameMode;
		if (curGame != null)
		{
			curGame.AddGoldenLeafPosition(transform.position);
		}
		
		gameObject.SetActive(false);
	}
	
	void Awake()
	{
		_audioSource = audio;

		if (GetComponent<LevelComponentConfig>() != null)
		{
			GetComponent<LevelComponentConfig>().OnBecomeActive = OnBecomeActive;
		}
	}

	void OnEnable()
	{
		_audioSource.enabled = false;
		
		AudioManager.Instance.Add3DAudioSource(_audioSource);
	}
	
	void OnDisable()
	{
		if (!AudioManager.IsQuiting)
		{
			AudioManager.Instance.Remove3DAudioSource(_audioSource);
		}
	}
	
	void OnBecomeActive()
	{
		FiniteGameMode curGame = InGameData.CurrentGame as FiniteGameMode;
		// The position is the only key linking a pickup to its record, so the object must sit
		// where it was when collected.
		if (curGame != null && !curGame.IsGoldenLeafCollected(transform.position))
		{
			_audioSource.enabled = true;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
