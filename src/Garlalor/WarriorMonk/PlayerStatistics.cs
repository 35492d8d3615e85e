/*
 * Records one player's per-round statistics: each hurt in order with the level segment where it
 * happened, plus usage counts for powerups, consumables and player actions. Every counter
 * dictionary gets a 0 entry per enum member at construction, so the On* methods can increment by
 * index, and Reset zeroes the values without removing keys. Kill-cause queries look only at the
 * most recent hurt entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garlalor.WarriorMonk {

// this class record the extensive statistics of player in the game
public class PlayerStatistics {
	public Action OnGetBigCoin;

	List<PlayerHurtInfo> _hurtInfos;
	Dictionary<PowerupType, int> _powerupUses;
	Dictionary<ConsumableType, int> _consumableUses;
	Dictionary<PlayerActionType, int> _numOfPlayerActions;

	Player _player;

	public PlayerStatistics(Player player) {
		_player = player;

		_hurtInfos = new List<PlayerHurtInfo>();

		_powerupUses = new Dictionary<PowerupType, int>();
		// Builds one entry per enum name; two names sharing a value would make Add throw on the
		// duplicate key.
		string[] powerupNames = Enum.GetNames(typeof(PowerupType));
		foreach (string powerupName in powerupNames) {
			PowerupType powerUp = (PowerupType)Enum.Parse(typeof(PowerupType), powerupName);
			_powerupUses.Add(powerUp, 0);
		}

		_consumableUses = new Dictionary<ConsumableType, int>();
		string[] consumableNames = Enum.GetNames(typeof(ConsumableType));
		foreach (string consumableName in consumableNames) {
			ConsumableType consumable = (ConsumableType)Enum.Parse(typeof(ConsumableType), consumableName);
			_consumableUses.Add(consumable, 0);
		}

		_numOfPlayerActions = new Dictionary<PlayerActionType, int>();
		string[] actionNames = Enum.GetNames(typeof(PlayerActionType));
		foreach (string actionName in actionNames) {
			PlayerActionType action = (PlayerActionType)Enum.Parse(typeof(PlayerActionType), actionName);
			_numOfPlayerActions.Add(action, 0);
		}
	}

	// accessors
	public IEnumerable<PlayerHurtInfo> HurtInfos { get { return _hurtInfos; } }
	/// <summary>
	/// The live dictionaries are returned directly, so callers see later updates and can modify the
	/// counts.
	/// </summary>
	public Dictionary<PowerupType, int> PowerupUses { get { return _powerupUses; } }
	public Dictionary<ConsumableType, int> ConsumableUses { get { return _consumableUses; } }
	public Dictionary<PlayerActionType, int> NumOfActions { get { return _numOfPlayerActions; } }

	/// <summary>
	/// The last recorded hurt is taken as the cause of death; with no hurts this returns false.
	/// </summary>
	public bool IsPlayerKilledByWater() {
		return _hurtInfos.Count > 0 && _hurtInfos[_hurtInfos.Count - 1].Type == PlayerHurtType.Water;
	}

	public bool IsPlayerKilledBySpike() {
		return _hurtInfos.Count > 0 && _hurtInfos[_hurtInfos.Count - 1].Type == PlayerHurtType.Spike;
	}

	public bool IsPlayerKilledByKylin() {
		return _hurtInfos.Count > 0 && _hurtInfos[_hurtInfos.Count - 1].Type == PlayerHurtType.Kylin;
	}

	// methods
	public void Reset() {
		_hurtInfos.Clear();
		// Keys are copied to a list first, because assigning through the indexer while enumerating
		// Keys can invalidate the enumerator.
		var keys = new List<PowerupType>(_powerupUses.Keys);
		foreach (var key in keys) {
			_powerupUses[key] = 0;
		}
		var consumableKeys = new List<ConsumableType>(_consumableUses.Keys);
		foreach (var key in consumableKeys) {
			_consumableUses[key] = 0;
		}
		var actionKeys = new List<PlayerActionType>(_numOfPlayerActions.Keys);
		foreach (var key in actionKeys) {
			_numOfPlayerActions[key] = 0;
		}
	}
	
	/// <summary>
	/// Lists every hurt in order, but only powerups, consumables and actions used at least once.
	/// </summary>
	public void DebugOut() {
		string logString = "Player hurt by:";
		for (int n = 0; n < _hurtInfos.Count; n++) {
			logString += " [" + _hurtInfos[n].Type + "]";
		}
		logString += ", player uses powerups:";
		foreach (var powerup in _powerupUses.Keys) {
			if (_powerupUses[powerup] > 0) {
				logString += " [" + powerup + " x " + _powerupUses[powerup] + "]";
			}
		}
		logString += ", player uses consumables:";
		foreach (var consumable in _consumableUses.Keys) {
			if (_consumableUses[consumable] > 0) {
				logString += " [" + consumable + " x " + _consumableUses[consumable] + "]";
			}
		}
		logString += ", player actions:";
		foreach (var action in _numOfPlayerActions.Keys) {
			if (_numOfPlayerActions[action] > 0) {
				logString += " [" + action + " x " + _numOfPlayerActions[action] + "]";
			}
		}
		Debug.Log(logString);
	}

	public void OnPlayerHurt(PlayerHurtType type) {
		// The segment name is looked up from the player's current position, so
		// InGameData.CurrentGame must be set.
		_hurtInfos.Add(new PlayerHurtInfo() { Type = type, LevelName = InGameData.CurrentGame.GetSegmentNameAtPosition(_player.transform.position) });
	}

	public void OnGetPowerup(PowerupType type) {
		// The key always exists for a declared enum member, because the constructor prefilled
		// every one.
		_powerupUses[type]++;
	}

	public void OnUseConsumable(ConsumableType type) {
		_consumableUses[type]++;
	}

	public void OnPlayerAction(PlayerActionType type) {
		_numOfPlayerActions[type]++;
	}
}

}
