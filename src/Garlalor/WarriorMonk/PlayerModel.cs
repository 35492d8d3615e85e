/*
 * Holds one player's per-round gameplay state (health, distance, coin, arrow and collection
 * counts, special-skill charge, one-off protections and timed powerups) and raises Action
 * callbacks when those values change. Coin pickups enter through AddCoin, which feeds both the
 * round total and the skill charge; a full charge asks the character's delegate whether the
 * special skill may start. Damage goes through TryDecreaseHealth, which spends lotus protection or
 * the golden bell mantle before any health. Each timed effect is a TimedSkill whose OnStop hook
 * restores dependent state such as the coin multiplier. The constructor resets the round data and
 * then respawns at the origin, so a new model starts as a freshly respawned player.
 */
using UnityEngine;
using System;

namespace Garlalor.WarriorMonk {

public class PlayerModel {
	public Action<Vector3> OnRespawn;
	public Action OnDead;
	/// <summary>
	/// Starts with an empty handler so the ArrowCountThisRound setter can invoke it without a null
	/// check.
	/// </summary>
	public Action<int, int> OnArrowCountChange = (a, b) => {};
	public Action<int, int> OnCoinCountChange;
	public Action<float> OnSpecialSkillChargeProgressChange;
	public Action OnSpecialSkillTrigger;
	public Action<int> OnHealthChange;
	public Action<int> OnDistanceChange;
	public Action<int> OnFiniteLevelCollectionCountChange;
	public Action OnGoldenBellMantleStateChange;
	public Action OnSkyModeStart;
	public Action OnSkyModeStop;
	public Action OnConsumeWalkOnWater;
	public Action OnConsumeGoldenBellMantle;
	public Action<bool> OnInvinvibleStateChange;

	int _health;
	int _distance;
	int _coinCount;
	int _finiteLevelCollectionCount;
	int _arrowCount;
	int _coinCountForSkill;

	bool _isWithGoldenBellMantle;
	bool _isAbsorbingOnLotus;
	bool _isWithProtectionOnLotus;
	bool _isAlwaysWithCoinMagnetThisRound;
	bool _isAlwaysWithCoinMultiplierThisRound;

	Player _player;
	
	public PlayerModel(Player player) {
		_player = player;

		PowerupUtil.SetPlayer(this);

		// These empty handlers let SetDead and the Health, DistanceThisRound and
		// CoinCountThisRound setters invoke their callbacks unguarded, while the events left unset
		// here (OnRespawn, OnSkyModeStop and others) are null-checked at each call.
		OnDead += () => {};
		OnCoinCountChange += (int oldCount, int count) => {};
		OnSpecialSkillChargeProgressChange += (float count) => {};
		OnHealthChange += (int health) => {};
		OnDistanceChange += (int distance) => {};
		OnInvinvibleStateChange += (bool isInvincible) => {};

		ProtectionAfterJustHurt = new TimedSkill();
		// When post-hurt protection runs out, listeners are told invincibility ended.
		ProtectionAfterJustHurt.OnStop = () => { OnInvinvibleStateChange(false); };

		CoinMagnetSkill = new TimedSkill();
		CoinMultiplierSkill = new TimedSkill();
		// When the multiplier powerup ends, the multiplier is recomputed and falls back to the
		// lotus value or 1.
		CoinMultiplierSkill.OnStop = () => { UpdateCurrentCoinMultiplier(); };
		SuperModeSkill = new TimedSkill();
		WalkOnWaterSkill = new TimedSkill();

		TimedSpecialSkill = new TimedSkill();
		// Ending a timed special skill goes through StopSpecialSkill, which also empties the skill
		// charge.
		TimedSpecialSkill.OnStop = () => { StopSpecialSkill(); };
		SkyModeSkill = new TimedSkill();
		SkyModeSkill.OnStop = () => { if (OnSkyModeStop != null) { OnSkyModeStop(); } };
	
		// Must run before RespawnPlayer, because respawn reads the continuous-powerup flags this
		// reset computes.
		ResetPlayerDataInRound();

		RespawnPlayer(Vector3.zero);
	}

	// accessors
	public TimedSkill ProtectionAfterJustHurt { get; private set; }
	public TimedSkill CoinMagnetSkill { get; private set; }
	public TimedSkill CoinMultiplierSkill { get; private set; }
	public TimedSkill SuperModeSkill { get; private set; }
	public TimedSkill WalkOnWaterSkill { get; private set; }
	public TimedSkill SkyModeSkill { get; private set; }
	public TimedSkill TimedSpecialSkill { get; private set; }

	/// <summary>
	/// True if any one source is active; lotus absorption counts only while actually flying on the
	/// lotus.
	/// </summary>
	public bool IsAbsorbing { get { return CoinMagnetSkill.IsActive || (IsFlyingOnLotus && _isAbsorbingOnLotus) || _player.Character.Delegate.IsAbsorbingSkillActive || IsRushing; } }
	public bool IsImmortal { get; set; }
	public bool IsFlyingOnLotus { get; private set; }
	public bool IsRushing { get; private set; }
	public float CurrentRushingDistance { get; set; }
	public float RushingStartX { get; set; }
	public int CurrentCoinMultiplier { get; private set; }
	public bool IsDead { get; private set; }
	public bool IsSpecialSkillActive { get; private set; }
	// unhurtable state won't show indicator icon
	public bool IsUnhurtable { get { return ProtectionAfterJustHurt.IsActive || _player.Character.Delegate.IsRageSkillActive || _player.Character.Delegate.IsSpecialProtectionActive; } }
	// special protection will show indicator icon
	public bool IsWithSpecialProtection { get { return _player.Character != null && _player.Character.Delegate.IsSpecialProtectionActive; } }
	/// <summary>
	/// Both kinds absorb a single hit in TryDecreaseHealth and are then cleared or spent.
	/// </summary>
	public bool IsWithOneOffProtection { get { return IsWithProtectionOnLotus || IsWithGoldenBellMantle; } }
	public bool IsWithProtectionOnLotus { get { return (IsFlyingOnLotus && _isWithProtectionOnLotus); } }
	/// <summary>
	/// The setter stores the raw flag, so the getter can still report false when the settings
	/// forbid consumables in game.
	/// </summary>
	public bool IsWithGoldenBellMantle { get { return _isWithGoldenBellMantle && Settings.AllowToUseConsumableInGame; } set { _isWithGoldenBellMantle = value; } }
	public bool IsConsumableUnlock { get; set; }
	public bool IsInRageMode { get { return _player.Character != null && _player.Character.Delegate.IsRageSkillActive; } }
	// rage speed only applies while more than 2 seconds are left in the rage mode
	public bool IsWithRageSpeed { get { return IsInRageMode && TimedSpecialSkill.RemainingTime > 2f; } }
	/// <summary>
	/// Walking on water comes from the timed skill, rage mode, or a character-specific permanent
	/// ability.
	/// </summary>
	public bool CanWalkOnWater { get { return WalkOnWaterSkill.IsActive || IsInRageMode || _player.Character.Delegate.CanAlwaysWalkOnWater(_player); } }

	// methods
	public void SavePlayer() {
		// Raising the saved count makes the next GetCurrentSaveMePrice higher; health is refilled
		// to the current maximum.
		SavedCountThisRound++;
		Health = InGameData.CurrentMaxHealth;
	}

	/// <summary>
	/// Clears every timed skill and lotus flight, resets charge and multiplier, notifies OnRespawn,
	/// then restarts continuous powerups; stopping first keeps StopAllSkills from cancelling the
	/// restarted ones.
	/// </summary>
	public void RespawnPlayer(Vector3 respawnPosition) {
		StopAllSkills();
		IsDead = false;
		IsFlyingOnLotus = false;
		_isWithProtectionOnLotus = false;
		CoinCountForSkill = 0;
		CurrentCoinMultiplier = 1;

		if (OnRespawn != null) {
			OnRespawn(respawnPosition);
		}

		// Continuous coin magnet and multiplier resume on respawn only in infinite mode.
		if (InGameData.CurrentGame != null && InGameData.CurrentGame is InfiniteGameMode) {
			if (_isAlwaysWithCoinMagnetThisRound) {
				StartAbsorbingWithCoinMagnet();
			}
			if (_isAlwaysWithCoinMultiplierThisRound) {
				StartCoinMultiplier();
			}
		}
	}

	public void ResetPlayerDataInRound() {
		SavedCountThisRound = 0;
		DistanceThisRound = 0;
		CoinCountThisRound = 0;
		ArrowCountThisRound = 0;
		Health = InGameData.CurrentMaxHealth;
		// A continuous powerup counts for the round if it had remaining seconds when the round
		// began.
		_isAlwaysWithCoinMagnetThisRound = ExpirableContentManager.GetContinuousPowerupUseRemainingSeconds(PowerupType.CoinMagnet) > 0;
		_isAlwaysWithCoinMultiplierThisRound = ExpirableContentManager.GetContinuousPowerupUseRemainingSeconds(PowerupType.CoinMultiplier) > 0;
	}

	/// <summary>
	/// State is updated before OnDead fires, so listeners see IsDead true and health 0.
	/// </summary>
	public void SetDead() {
		Health = 0;
		IsDead = true;
		IsFlyingOnLotus = false;
		OnDead();
	}

	public int Health {
		get { return _health; }
		private set {
			_health = Mathf.Max(0, value); // health should not be negative
			// Unlike distance and coins, this notifies on every assignment, even when the value is
			// unchanged.
			OnHealthChange(_health);
		}
	}

	public int DistanceThisRound {
		get { return _distance; }
		set {
			value = Mathf.Max(0, value); // distance should not be negative
			// Notifies only on a real change, after clamping; setting -5 while at 0 raises
			// nothing.
			if (value != _distance) {
				_distance = value;
				OnDistanceChange(_distance);
			}
		}
	}

	/// <summary>
	/// Listeners get old and new totals, e.g. 12 to 17 after a medium coin at multiplier 1.
	/// </summary>
	public int CoinCountThisRound {
		get { return _coinCount; }
		set {
			if (_coinCount != value) {
				int oldCount = _coinCount;
				_coinCount = value;
				OnCoinCountChange(oldCount, _coinCount);
			}
		}
	}

	public int AdditionalCoinCountThisRound {
		// The bonus is the round total times the character's percentage, truncated: 0.25 × 30 =
		// 7.5 gives 7.
		get { return (int)(_player.Character.Data.CurrentAdditonalCoinPercentage * CoinCountThisRound); }
	}

	public int SavedCountThisRound { get; private set; }

	public int ArrowCountThisRound {
		get { return _arrowCount; }
		set {
			if (_arrowCount != value) {
				int oldCount = _arrowCount;
				_arrowCount = value;
				OnArrowCountChange(oldCount, _arrowCount);
			}
		}
	}

	/// <summary>
	/// Notifies on every assignment, with a null check since no default handler is attached.
	/// </summary>
	public int FiniteLevelCollectionCount {
		get {
			return _finiteLevelCollectionCount;
		}
		set {
			_finiteLevelCollectionCount = value;
			if (OnFiniteLevelCollectionCountChange != null) {
				OnFiniteLevelCollectionCountChange(_finiteLevelCollectionCount);
			}
		}
	}

	/// <summary>
	/// Writes are ignored entirely when there is no character or delegate, leaving the old charge
	/// in place.
	/// </summary>
	public int CoinCountForSkill {
		get { return _coinCountForSkill; }
		private set {
			if (_player.Character == null || _player.Character.Delegate == null) {
				return;
			}

			int numCoinsToTriggerSkill = _player.Character.Data.NumOfCoinsToTriggerSkill;
			// Clamped to [0, N]: with N = 50, a charge of 48 plus a medium coin (5) becomes 50,
			// not 53.
			_coinCountForSkill = Mathf.Clamp(value, 0, numCoinsToTriggerSkill);
			// While the special skill runs, coins still fill the charge but report no progress and
			// cannot retrigger it.
			if (!IsSpecialSkillActive) {
				OnSpecialSkillChargeProgressChange((float)_coinCountForSkill / numCoinsToTriggerSkill);
				// If the delegate refuses, the charge stays full and every later coin retries the
				// trigger.
				if (_coinCountForSkill == numCoinsToTriggerSkill && _player.Character.Delegate.CanTriggerSkill(_player)) {
					StartSpecialSkill();
					if (OnSpecialSkillTrigger != null) {
						OnSpecialSkillTrigger();
					}
				}
			}
		}
	}

	/// <summary>
	/// Price is ceil(2^saveCount / 2) capped at 16: counts 0 and 1 cost 1, 2 costs 2, 3 costs 4, 5
	/// costs 16, and 6 would be 32 but is capped at 16.
	/// </summary>
	public static int GetSaveMePrice(int saveCount) {
		// exponential get more expensive though there is an max limit
		return Mathf.Min(16, Mathf.CeilToInt(Mathf.Pow(2, saveCount) / 2f));
	}

	/// <summary>
	/// Prices the next save, so the first save of a round costs 1 and the second 2.
	/// </summary>
	public int GetCurrentSaveMePrice() {
		return GetSaveMePrice(SavedCountThisRound + 1);
	}

	public bool HasReachedMaxSaveMeLimit() {
		return SavedCountThisRound >= GameConfig.Player_MaxSaveMeCount;
	}

	public void ResetCoinCountForSkill() {
		CoinCountForSkill = 0;
	}

	public void UpdateCurrentCoinMultiplier() {
		CurrentCoinMultiplier = CalculateCoinMultiplier();
	}

	/// <summary>
	/// Small and medium coins add 1 and 5 times the multiplier to both the round total and the
	/// skill charge, e.g. 10 for a medium coin at multiplier 2; big coins add the mega value
	/// unmultiplied; other types add nothing.
	/// </summary>
	public void AddCoin(CoinType coinType) {
		switch (coinType) {
		case CoinType.Small:
			CoinCountThisRound += 1 * CurrentCoinMultiplier;
			CoinCountForSkill += 1 * CurrentCoinMultiplier;
			break;
		case CoinType.Medium:
			CoinCountThisRound += 5 * CurrentCoinMultiplier;
			CoinCountForSkill += 5 * CurrentCoinMultiplier;
			break;
		case CoinType.Big:
			CoinCountThisRound += InGameData.CurrentMegaCoinValue;
			CoinCountForSkill += InGameData.CurrentMegaCoinValue;
			break;
		default:
			break;
		}
	}

	// return if health was decreased
	public bool TryDecreaseHealth() {
		// Lotus protection is spent before the mantle; either path grants invincibility, emits
		// debris 1.5 units above the player and leaves health untouched.
		if (IsWithProtectionOnLotus) {
			_isWithProtectionOnLotus = false;
			StartInvincible();
			MonoSingleton<EffectManager>.Instance.EmitGoldenBellMantleDebris(_player.transform.position + new Vector3(0, 1.5f, 0));
			return false;
		} else if (IsWithGoldenBellMantle) {
			ConsumeGoldenBellMantle();
			StartInvincible();
			MonoSingleton<EffectManager>.Instance.EmitGoldenBellMantleDebris(_player.transform.position + new Vector3(0, 1.5f, 0));
			return false;
		}

		// Health cannot go below 0, so an immortal player at 0 stays at 0 and keeps taking this
		// path.
		Health--;

		// Death is delegated to the player; otherwise the hit starts invincibility and notifies
		// listeners with true.
		if (Health == 0 && !IsImmortal) {
			_player.SetZeroHealthDead();
		} else {
			StartInvincible();
			OnInvinvibleStateChange(true);
		}
		return true;
	}

	/// <summary>
	/// Capped at the current maximum; at the cap no health event fires.
	/// </summary>
	public void IncreaseHealth() {
		if (Health < InGameData.CurrentMaxHealth) {
			Health++;
		}
	}

	public void IncreaseFiniteCollection() {
		FiniteLevelCollectionCount++;
	}

	public void IncreaseArrowCollection() {
		ArrowCountThisRound++;
	}

	/// <summary>
	/// IsUnhurtable reads this skill, so hits are ignored there for the configured time.
	/// </summary>
	public void StartInvincible() {
		ProtectionAfterJustHurt.Start(GameConfig.Player_InvincibleTime);
	}

	/// <summary>
	/// Uses the continuous powerup's remaining seconds when it is active this round, otherwise the
	/// regular upgraded duration.
	/// </summary>
	public void StartAbsorbingWithCoinMagnet() {
		CoinMagnetSkill.Start(_isAlwaysWithCoinMagnetThisRound ? ExpirableContentManager.GetContinuousPowerupUseRemainingSeconds(PowerupType.CoinMagnet) : InGameData.CurrentCoinMagnetDuration);
	}

	public void StartCoinMultiplier() {
		CoinMultiplierSkill.Start(_isAlwaysWithCoinMultiplierThisRound ? ExpirableContentManager.GetContinuousPowerupUseRemainingSeconds(PowerupType.CoinMultiplier) : InGameData.CurrentCoinMultiplierDuration);
		// Recomputed after Start so CalculateCoinMultiplier sees the active skill and returns 2.
		UpdateCurrentCoinMultiplier();
	}

	/// <summary>
	/// In immortal mode the stored consumable count and statistics are left untouched, but the
	/// skill still runs.
	/// </summary>
	public void ConsumeWalkOnWaterAndTriggerSkill() {
		if (!InGameData.CurrentGame.IsImmotalMode) {
			PlayerPreservation.MinusConsumableCount(ConsumableType.WalkOnWater);
			_player.Statistics.OnUseConsumable(ConsumableType.WalkOnWater);
		}
		WalkOnWaterSkill.Start(GameConfig.Player_WalkingOnWaterProtectionTime);
		if (OnConsumeWalkOnWater != null) {
			OnConsumeWalkOnWater();
		}
	}

	/// <summary>
	/// In immortal mode the mantle is dropped without spending stock; otherwise one is spent.
	/// </summary>
	public void ConsumeGoldenBellMantle() {
		if (InGameData.CurrentGame.IsImmotalMode) {
			IsWithGoldenBellMantle = false;
		} else {
			PlayerPreservation.MinusConsumableCount(ConsumableType.GoldenBellMantle);
			_player.Statistics.OnUseConsumable(ConsumableType.GoldenBellMantle);
			// The player keeps a mantle while stock remains: with 2 in stock, 1 remains after use,
			// so the flag stays true.
			IsWithGoldenBellMantle = PlayerPreservation.GetConsumableCount(ConsumableType.GoldenBellMantle) > 0;
		}

		if (OnConsumeGoldenBellMantle != null) {
			OnConsumeGoldenBellMantle();
		}
	}

	public void StartSuperMode() {
		SuperModeSkill.Start(_player.Character.Data.CurrentSpecialSkillValue);
	}

	/// <summary>
	/// The flag is set first so the CoinCountForSkill setter stops reporting and triggering; only
	/// skills the delegate marks as timed get a countdown.
	/// </summary>
	public void StartSpecialSkill() {
		IsSpecialSkillActive = true;
		if (_player.Character.Delegate.IsSpecialSkillTimed()) {
			TimedSpecialSkill.Start(_player.Character.Data.CurrentSpecialSkillValue);
		}
		_player.Character.Delegate.StartSpecialSkill(_player);
	}

	/// <summary>
	/// The flag is cleared before resetting, so the reset reports progress 0 to listeners.
	/// </summary>
	public void StopSpecialSkill() {
		IsSpecialSkillActive = false;
		// Reached from TimedSpecialSkill.OnStop as well as from direct calls.
		ResetCoinCountForSkill();
		if (_player.Character != null && _player.Character.Delegate != null) {
			_player.Character.Delegate.StopSpecialSkill(_player);
		}
	}

	/// <summary>
	/// Lotus bonuses depend on InGameData; extra-life protection is set from it on every start.
	/// </summary>
	public void StartFlyOnLotus() {
		IsFlyingOnLotus = true;
		if (InGameData.CanAbsorbCoinOnLotus) {
			_isAbsorbingOnLotus = true;
			// Assigned directly, without CalculateCoinMultiplier, so it replaces whatever
			// multiplier was in effect.
			CurrentCoinMultiplier = InGameData.CoinMultiplierOnLotus;
		}
		_isWithProtectionOnLotus = InGameData.CanGetExtraLifeOnLotus;
	}

	/// <summary>
	/// Restores the multiplier through CalculateCoinMultiplier, which then ignores the lotus since
	/// flight has ended.
	/// </summary>
	public void StopFlyOnLotus() {
		if (IsFlyingOnLotus) { // do not call it all the time
			IsFlyingOnLotus = false;
			_isAbsorbingOnLotus = false;
			_isWithProtectionOnLotus = false;
			UpdateCurrentCoinMultiplier();
		}
	}

	public void StartSkyMode() {
		SkyModeSkill.Start(_player.Character.Data.CurrentSkySkillValue);
		if (OnSkyModeStart != null) {
			OnSkyModeStart();
		}
	}

	/// <summary>
	/// Rushing cancels any lotus flight and its bonuses; IsAbsorbing counts rushing on its own.
	/// </summary>
	public void StartRushing() {
		IsRushing = true;
		ResetFlyProperty();
	}

	public void StopRushing() {
		IsRushing = false;
	}

	// can not overlap with Fly
	void ResetFlyProperty()
	{
		// Unlike StopFlyOnLotus, this runs unconditionally and always recomputes the multiplier.
		IsFlyingOnLotus = false;
		_isAbsorbingOnLotus = false;
		_isWithProtectionOnLotus = false;
		UpdateCurrentCoinMultiplier();
	}

	/// <summary>
	/// Lotus flight is not a TimedSkill, so it is ended separately at the end.
	/// </summary>
	void StopAllSkills() {
		ProtectionAfterJustHurt.Stop();
		CoinMagnetSkill.Stop();
		CoinMultiplierSkill.Stop();
		WalkOnWaterSkill.Stop();
		SuperModeSkill.Stop();
		TimedSpecialSkill.Stop();
		SkyModeSkill.Stop();
		StopFlyOnLotus();
	}

	/// <summary>
	/// Sources do not stack: the powerup or the delegate's double-coin skill gives 2 and takes
	/// priority over the lotus value; otherwise the result is 1.
	/// </summary>
	int CalculateCoinMultiplier() {
		if (CoinMultiplierSkill.IsActive || (_player.Character != null && _player.Character.Delegate != null && _player.Character.Delegate.IsDoubleCoinSkillActive)) {
			return 2;
		}
		if (IsFlyingOnLotus && InGameData.CanAbsorbCoinOnLotus) {
			return InGameData.CoinMultiplierOnLotus;
		}
		return 1;
	}
}

}
