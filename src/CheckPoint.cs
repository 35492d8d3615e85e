/*
 * A checkpoint that, when a living player enters and checkpoints are in use, moves the player's
 * spawn point here, hides the floating marker and records the position in a finite game mode. When
 * its level component becomes active, it either restores the checked state from that game mode or
 * deactivates itself if checkpoints are off.
 */
using UnityEngine;

public class CheckPoint : PlayerTriggerable
{
    [SerializeField] private tk2dSprite _sprite = null;

	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (!player.Model.IsDead && Garlalor.WarriorMonk.InGameData.IfUseCheckpoint)
        {
            player.SpawnPoint.transform.position = transform.position;
            IsChecked = true;
            player.Audios.PlayItemPickup();
			Garlalor.WarriorMonk.FiniteGameMode game = Garlalor.WarriorMonk.InGameData.CurrentGame as Garlalor.WarriorMonk.FiniteGameMode;
			if (game != null)
			{
				game.AddCheckpointPosition(transform.position);
			}
		}
	}

    void Awake()
    {
        if (GetComponent<LevelComponentConfig>() != null)
        {
            GetComponent<LevelComponentConfig>().OnBecomeActive = OnBecomeActive;
        }
    }

    void Update()
    {
        if (_sprite.gameObject.activeSelf)
        {
            // The marker bobs between 0.3 below and 0.3 above its origin, and PingPong(Time.time *
            // 2, 1) makes one full up-and-down cycle per second.
            _sprite.transform.localPosition = Vector3.Lerp(Vector3.down * 0.3f, Vector3.up * 0.3f, Mathf.PingPong(Time.time * 2f, 1f));
        }
    }

    void OnBecomeActive()
    {
        if (Garlalor.WarriorMonk.InGameData.IfUseCheckpoint)
        {
			Garlalor.WarriorMonk.FiniteGameMode game = Garlalor.WarriorMonk.InGameData.CurrentGame as Garlalor.WarriorMonk.FiniteGameMode;
			IsChecked = (game != null) && game.IsPointChecked(transform.position);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Write-only: true hides the marker sprite, false shows it.
	/// </summary>
	bool IsChecked
	{
		set
		{
            _sprite.gameObject.SetActive(!value);
		}
	}
}
