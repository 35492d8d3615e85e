/*
 * Keeps the player's saved game state in a key-value store through the PreviewLabs PlayerPrefs
 * wrapper, and exposes each value as a typed static property or get/set pair. The static
 * constructor runs Load on first use of any member. Load reads a format version from Unity's own
 * PlayerPrefs, uses it to pick the encrypted or legacy loading path, then migrates old data
 * forward with UpgradeFromOldVersion. Values kept per item share one key prefix from Keys, with
 * the item's enum name or string id appended. Save flushes the wrapper, and a few getters also
 * write defaults back into the store.
 */
using System;
using UnityEngine;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

namespace Garlalor.WarriorMonk
{
	/// <summary>
	/// Static, so all state lives in the shared PlayerPrefs store plus the _isLoaded flag; there is
	/// no per-instance data.
	/// </summary>
	public static class PlayerPreservation
	{
		/// <summary>
		/// Calling Load here means the first read or write of any property happens only after
		/// stored data has been loaded and migrated; later explicit Load calls return at once.
		/// </summary>
		static PlayerPreservation()
		{
			Load ();
		}

		/// <summary>
		/// Names ending in an underscore are prefixes that callers extend with an enum value or
		/// string id, e.g. CharacterPurchased + CharacterType.Wuzheng gives
		/// "character_purchased_Wuzheng", since concatenating an enum uses its name. Changing any
		/// string here leaves data saved under the old key unread.
		/// </summary>
		private static class Keys
		{
			public static readonly string NetworkUserID = "network_user_id";
			public static readonly string LocalUserID = "local_user_id";
			public static readonly string UserName = "user_name";

			public static readonly string BestDistance = "best_distance";
			public static readonly string TotalDistance = "total_distance";

			public static readonly string NumOfCoins = "num_of_coins";
			public static readonly string NumOfArrows = "num_of_arrows";
			public static readonly string NumOfTurquoises = "num_of_turquoises";
			public static readonly string NumOfBamboos = "num_of_bamboos";
			public static readonly string NumOfGem = "num_of_gem";
			public static readonly string TotalCoins = "total_coins";
			public static readonly string BestNumOfCoinsPerRound = "best_coins";

			public static readonly string ActiveCharacterType = "active_character_type";
			public static readonly string ActiveCostumeType = "active_costume_type";
			/// <summary>
			/// One costume slot per character; the bare ActiveCostumeType key is read only by
			/// UpgradeFromOldVersion, as the older single costume slot.
			/// </summary>
			public static readonly string ActiveCostumeTypeOf = ActiveCostumeType + "_";
			public static readonly string PowerupLevel = "powerup_level_";
			public static readonly string ConsumableCount = "consumable_count_";
			public static readonly string CharacterPurchased = "character_purchased_";
			public static readonly string CharacterLevel = "character_level_";
			public static readonly string CostumePurchased = "costume_purchased_";

			public static readonly string LevelPlayed = "num_of_level_played_";
			public static readonly string LevelLocked = "level_locked_";
			public static readonly string LevelPassed = "level_passed_";
			public static readonly string LevelChallengeModePassed = "level_passed_challenge_mode_";
			public static readonly string LevelStars = "level_stars_";

			public static readonly string FreeCoinsPackagePurchased = "free_coin_purchased_";
			public static readonly string GemPackageEverPurchased = "gem_package_purchased_";
			public static readonly string WoodenfishPackageEverPurchased = "woodenfish_package_purchased_";
			public static readonly string SpecialIapPackagePurchased = "special_iap_purchased_";
			public static readonly string SpecialIapPackageEquipped = "special_iap_equipped_";
			public static readonly string UnsentScore = "unsent_score_";
			public static readonly string UnsentProgress = "unsent_progress_";

			public static readonly string NumOfGamesPlayed = "num_of_games";
			public static readonly string NumOfSaveMe = "num_of_saveme";

			public static readonly string NumOfJumps = "num_of_jumps";
			public static readonly string NumOfPowerupUses = "num_of_powerup_uses_";
			public static readonly string NumOfHurtBy = "num_of_hurt_";

			public static readonly string IfUseCheckpoint = "if_use_checkpoint";

			public static readonly string ExpirationTimeNoCoinConsumption = "expiration_time_no_coin_consumption";
			public static readonly string LastLuckyDrawTime = "last_lucky_draw_time";
			public static readonly string TimeFirstLuanch = "time_first_luanch";

			public static readonly string ExpirationTimeContinuousPowerup = "expiration_time_continuous_powerup_";

			public static readonly string NumOfLives = "num_of_lives";
			public static readonly string LifeChargeStartTime = "life_charge_start_time";

			public static readonly string GiftedFriends = "gifted_friends";

			public static readonly string MissionCompleted = "mission_completed_";

			public static readonly string PlayerLevel = "player_level";
			
			public static readonly string RushEverTried = "rush_ever_tried";
		}

		/// <summary>
		/// The format version is read and written through UnityEngine.PlayerPrefs directly rather
		/// than the wrapper, so it can be read before the wrapper has been loaded. A stored 0 means
		/// unencrypted data; 1 and above mean encrypted.
		/// </summary>
		public static readonly string PrefVersionKey = "pref_version";
		public static readonly int VersionToStartUseEncryption = 1;
		public static readonly int VersionToStartHavingCheckpoints = 2;
		public static readonly int VersionToStartHavingGem = 3;
		/// <summary>
		/// Load runs UpgradeFromOldVersion for any stored version below this, so raising it needs a
		/// matching threshold constant and branch there.
		/// </summary>
		public static readonly int CurrentPlayerPrefVersion = 3;
		/// <summary>
		/// Set at the end of Load so the static constructor and explicit calls together load and
		/// upgrade only once per session.
		/// </summary>
		private static bool _isLoaded = false;

		public static void Load()
		{
			if (_isLoaded) {
				return;
			}

			// A missing key yields 0, which takes the non-encrypted branch below and every upgrade
			// branch.
			int currentPlayerPrefVersion = UnityEngine.PlayerPrefs.GetInt (PrefVersionKey, 0);
			Debug.Log ("current pref version = " + currentPlayerPrefVersion);

			bool isVersionUsingEncryption = currentPlayerPrefVersion >= VersionToStartUseEncryption;
			if (isVersionUsingEncryption) {
				PlayerPrefs.LoadEncrypted ();
			} else {
				// Legacy data is read and flushed at once, before any upgrade step touches it.
				PlayerPrefs.LoadOldNonEncrypted ();
				Debug.LogWarning ("There is no encryption before, adding encryption for pref data");
				PlayerPrefs.Flush (true);
			}

			// Examples: stored 0 runs both the checkpoint and gem steps, stored 2 runs only the
			// gem step, stored 3 skips upgrading.
			if (currentPlayerPrefVersion < CurrentPlayerPrefVersion) {
				//upgrade from current version to newest version
				UpgradeFromOldVersion (currentPlayerPrefVersion);
			}

			// Written only after UpgradeFromOldVersion returns, so if it throws, the stored
			// version stays old and the next Load tries the upgrade again.
			UnityEngine.PlayerPrefs.SetInt (PrefVersionKey, CurrentPlayerPrefVersion);

			_isLoaded = true;
		}

		public static void Save()
		{
			// Preload calls this on pause and before quitting, so values stored by the setters are
			// written out at those points.
			PlayerPrefs.Flush (false);
		}

		/// <summary>
		/// Clearing Unity's store also removes the version key. _isLoaded stays true, so Load does
		/// not run again in this session.
		/// </summary>
		public static void DeleteAll()
		{
			PlayerPrefs.DeleteAll ();
			// to delete the prefs which were created when the game was not using encrypted prefs.
			UnityEngine.PlayerPrefs.DeleteAll ();
		}

		#region User

		/// <summary>
		/// Empty string when never set; IsPlayerLoggedIn treats null or empty as not logged in.
		/// </summary>
		public static string UserNetworkID {
			get { 
				return PlayerPrefs.GetString(Keys.NetworkUserID, string.Empty);
			}
			set { 
				PlayerPrefs.SetString(Keys.NetworkUserID, value);
			}
		}
		
		public static string UserName {
			get { 
				return PlayerPrefs.GetString(Keys.UserName, string.Empty);
			}
			set { 
				PlayerPrefs.SetString(Keys.UserName, value);
			}
		}
		
		public static bool IsPlayerLoggedIn {
			get {
				return !string.IsNullOrEmpty (UserNetworkID);
			}		
		}
		
		public static bool IsRushEverTried {
			get {
				return PlayerPrefs.GetBool (Keys.RushEverTried, false);
			}	
			set {
				PlayerPrefs.SetBool (Keys.RushEverTried, value);
			}
		}
		
		#endregion
		
		#region Prefs

		/// <summary>
		/// Only raises the record: with 500 stored, setting 300 keeps 500 and setting 800 stores
		/// 800. BestNumOfCoinPerRound, SetLevelStarCount, SetUnsentScore and
		/// SetUnsentAchievementProgress follow the same rule.
		/// </summary>
		public static int BestDistance {
			get { 
				return PlayerPrefs.GetInt(Keys.BestDistance, 0);
			}
			set { 
				if (value > BestDistance) {
					PlayerPrefs.SetInt(Keys.BestDistance, value);
				}
			}
		}

		public static int TotalDistance {
			get{
				return PlayerPrefs.GetInt (Keys.TotalDistance, 0);
			}
			set {
				PlayerPrefs.SetInt (Keys.TotalDistance, value);
			}
		}

		/// <summary>
		/// Stored under Keys.NumOfCoins despite the property name. A negative value is stored as 0,
		/// e.g. spending 30 from 20 saves 0, not -10; gem, arrow, turquoise and bamboo counts clamp
		/// the same way.
		/// </summary>
		public static int CurrentNumOfWoodenfish {
			get { 
				return PlayerPrefs.GetInt(Keys.NumOfCoins, 0);
			}
			set { 
				PlayerPrefs.SetInt(Keys.NumOfCoins, Mathf.Max(0, value));
			}
		}

		public static int CurrentNumOfGem {
			get { 
				return PlayerPrefs.GetInt (Keys.NumOfGem, 0);
			}
			set { 
				PlayerPrefs.SetInt (Keys.NumOfGem, Mathf.Max (0, value));
			}
		}

		public static int CurrentNumOfArrows {
			get { 
				return PlayerPrefs.GetInt(Keys.NumOfArrows, 0);
			}
			set { 
				PlayerPrefs.SetInt(Keys.NumOfArrows, Mathf.Max(0, value));
			}
		}

		public static int CurrentNumOfTurquoises {
			get { 
				return PlayerPrefs.GetInt(Keys.NumOfTurquoises, 0);
			}
			set { 
				PlayerPrefs.SetInt(Keys.NumOfTurquoises, Mathf.Max(0, value));
			}
		}

		public static int CurrentNumOfBamboos {
			get { 
				return PlayerPrefs.GetInt(Keys.NumOfBamboos, 0);
			}
			set { 
				PlayerPrefs.SetInt(Keys.NumOfBamboos, Mathf.Max(0, value));
			}
		}

		public static int BestNumOfCoinPerRound {
			get { 
				return PlayerPrefs.GetInt(Keys.BestNumOfCoinsPerRound, 0);
			}
			set { 
				if (value > BestNumOfCoinPerRound) {
					PlayerPrefs.SetInt(Keys.BestNumOfCoinsPerRound, value);
				}
			}
		}
	
		/// <summary>
		/// Unlike the currency counts, this value, NumOfGamesPlayed and NumOfSaveMe are stored as
		/// given with no clamping.
		/// </summary>
		public static int TotalCollectedCoins {
			get { 
				return PlayerPrefs.GetInt(Keys.TotalCoins, 0);
			}
			set { 
				PlayerPrefs.SetInt(Keys.TotalCoins, value);
			}
		}

		public static int NumOfGamesPlayed {
			get { 
				return PlayerPrefs.GetInt(Keys.NumOfGamesPlayed, 0);
			}
			set { 
				PlayerPrefs.SetInt(Keys.NumOfGamesPlayed, value);
			}
		}

		public static int NumOfSaveMe {
			get { 
				return PlayerPrefs.GetInt(Keys.NumOfSaveMe, 0);
			}
			set { 
				PlayerPrefs.SetInt(Keys.NumOfSaveMe, value);
			}
		}
		
		/// <summary>
		/// True only while NumOfSaveMe is still zero; any recorded save-me makes it false.
		/// </summary>
		public static bool ShouldUseCoinToSaveMe()
		{
			return NumOfSaveMe == 0;
		}

		/// <summary>
		/// With nothing stored, falls back to CharacterManager.DefaultCharacterType; the enum is
		/// kept as its int value.
		/// </summary>
		public static CharacterType CurrentActiveCharacterType {
			get {
				return (CharacterType)PlayerPrefs.GetInt(Keys.ActiveCharacterType, (int)CharacterManager.DefaultCharacterType);
			}
			set {
				PlayerPrefs.SetInt(Keys.ActiveCharacterType, (int)value);
			}
		}

		#region powerups
		public static void SetPowerupLevel(PowerupType type, int level) {

			// Each PowerupType has its own key; a level never set reads as 0.
			PlayerPrefs.SetInt(Keys.PowerupLevel + type, level);
		}
		
		public static int GetPowerupLevel(PowerupType type) {
			return PlayerPrefs.GetInt(Keys.PowerupLevel + type, 0);
		}

		public static void SetConsumableCount(ConsumableType type, int count)
		{
			PlayerPrefs.SetInt (Keys.ConsumableCount + type, Mathf.Max (count, 0));
		}

		public static void PlusConsumableCount(ConsumableType type)
		{
			SetConsumableCount (type, GetConsumableCount (type) + 1);
		}

		/// <summary>
		/// At zero this computes -1 and SetConsumableCount stores 0, so the count never drops below
		/// zero.
		/// </summary>
		public static void MinusConsumableCount(ConsumableType type)
		{
			SetConsumableCount (type, GetConsumableCount (type) - 1);
		}
		
		public static int GetConsumableCount(ConsumableType type) {
			// Clamps again on read, so a negative value already in storage still reads as 0.
			return Mathf.Max(PlayerPrefs.GetInt(Keys.ConsumableCount + type, 0), 0);
		}

		#endregion
		public static void SetCharacterPurchased (CharacterType type)
		{
			PlayerPrefs.SetBool (Keys.CharacterPurchased + type, true);
		}

		/// <summary>
		/// Asking about the default character writes its purchased flag as a side effect, so it
		/// always reads true for that character.
		/// </summary>
		public static bool IsCharacterPurchased (CharacterType type)
		{
			if (type == CharacterManager.DefaultCharacterType) {
				SetCharacterPurchased(type);
			}
			return PlayerPrefs.GetBool (Keys.CharacterPurchased + type, false);
		}

		public static int GetCharacterLevel (CharacterType type)
		{
			return PlayerPrefs.GetInt (Keys.CharacterLevel + type, 0);
		}

		public static void SetCharacterLevel(CharacterType type, int level)
		{
			PlayerPrefs.SetInt (Keys.CharacterLevel + type, level);
		}

		public static void SetCurrentActiveCostumeType(CostumeType costumeType, CharacterType currentActiveCharacterType)
		{
			PlayerPrefs.SetInt (Keys.ActiveCostumeTypeOf + currentActiveCharacterType, (int)costumeType);
		}

		/// <summary>
		/// With no saved choice for this character, returns CharacterManager's default costume for
		/// it.
		/// </summary>
		public static CostumeType GetCurrentActiveCostumeType(CharacterType currentActiveCharacterType)
		{
			return (CostumeType)PlayerPrefs.GetInt (Keys.ActiveCostumeTypeOf + currentActiveCharacterType, 
			                                       (int)CharacterManager.Instance.GetDefaultCostumeType(currentActiveCharacterType));
		}

		public static void SetCostumePurchased (CostumeType type)
		{
			PlayerPrefs.SetBool (Keys.CostumePurchased + type, true);
		}

		public static bool IsCostumePurchased (CostumeType type)
		{
			if (CharacterManager.Instance.IsDefaultCostume(type)) {
				// to make player get the default costume after load again.
				SetCostumePurchased(type);
			}
			
			return PlayerPrefs.GetBool (Keys.CostumePurchased + type, false);
		}

		#region IAP
		/// <summary>
		/// purchase is called as it is after buying a item in store.
		/// if i set it to not purchased right after I buy it, it can't work in this case.
		/// </summary>
		/// <param name="type">Type.</param>
		public static void SetFreeCoinsPackagePurchased (FreeCoinsPackageType type)
		{
			PlayerPrefs.SetBool (Keys.FreeCoinsPackagePurchased + type, true);
		}

		public static bool IsFreeCoinsPackagePurchased (FreeCoinsPackageType type)
		{
			return PlayerPrefs.GetBool (Keys.FreeCoinsPackagePurchased + type, false);
		}

		/// <summary>
		/// Records only that this gem package was ever bought; nothing here sets the flag back to
		/// false except DeleteAll clearing everything.
		/// </summary>
		public static void PurchaseGemPackage (GemPackageType type)
		{
			PlayerPrefs.SetBool (Keys.GemPackageEverPurchased + type, true);
		}

		public static bool IsGemPackageEverPurchased (GemPackageType type)
		{
			return PlayerPrefs.GetBool (Keys.GemPackageEverPurchased + type, false);
		}

		public static void PurchaseWoodenfishPackage (WoodenfishPackageType type)
		{
			PlayerPrefs.SetBool (Keys.WoodenfishPackageEverPurchased + type, true);
		}

		public static bool IsWoodenfishPackageEverPurchased (WoodenfishPackageType type)
		{
			return PlayerPrefs.GetBool (Keys.WoodenfishPackageEverPurchased + type, false);
		}

		public static void SetSpecialIapPurchased (SpecialIapPackageType type)
		{
			PlayerPrefs.SetBool (Keys.SpecialIapPackagePurchased + type, true);
		}

		public static bool IsSpecialIapPurchased (SpecialIapPackageType type)
		{
			return PlayerPrefs.GetBool (Keys.SpecialIapPackagePurchased + type, false);
		}
		
		// for bonus level those have extra bonus meter to collect extra IAP items
		public static void SetSpecialIapPackageEquipped (SpecialIapPackageType type, bool isEquipped)
		{
			// Equipping a package that is not purchased is ignored, while unequipping is always
			// stored.
			if (isEquipped && !IsSpecialIapPurchased (type)) {
				return;
			}
			PlayerPrefs.SetBool (Keys.SpecialIapPackageEquipped + type, isEquipped);
		}
		
		public static bool IsSpecialIapPackageEquipped (SpecialIapPackageType type)
		{
			// Also requires the purchase flag, so an equipped flag without a purchase reads false.
			return IsSpecialIapPurchased (type) && PlayerPrefs.GetBool (Keys.SpecialIapPackageEquipped + type, false);
		}
		
		#endregion
		
		#region level
		/// <summary>
		/// Determines whether this instance is level locked the specified levelName. New finite level is limited until the previous level is pass it.
		/// </summary>
		/// <returns><c>true</c> if this instance is level locked the specified levelName; otherwise, <c>false</c>.</returns>
		/// <param name="levelName">Level name.</param>
		public static bool IsLevelLocked(string levelName) {
			// Defaults to true: a level with no stored entry counts as locked until UnlockLevel is
			// called for its name.
			return PlayerPrefs.GetBool(Keys.LevelLocked + levelName, true);
		}
		
		public static void UnlockLevel(string levelName) {
			PlayerPrefs.SetBool(Keys.LevelLocked + levelName, false);
		}
		
		public static int GetNumOfLevelPlayed(string levelName) {
			return PlayerPrefs.GetInt(Keys.LevelPlayed + levelName, 0);
		}
		
		public static void PlayLevel(string levelName) {
			// Read-modify-write of the per-level play count; the first call stores 1.
			PlayerPrefs.SetInt(Keys.LevelPlayed + levelName, GetNumOfLevelPlayed(levelName) + 1);
		}
		
		/// <summary>
		/// Determines whether this instance is level passed the specified levelName.
		/// </summary>
		/// <returns><c>true</c> if this instance is level passed the specified levelName; otherwise, <c>false</c>.</returns>
		/// <param name="levelName">Level name.</param>
		public static bool IsLevelPassed(string levelName) {
			// for certain time period with unity remote version, I did not record the pass record when get stars.
			if (GetLevelStarCount (levelName) > 0) {
				// Any stored star makes the level count as passed and writes that flag, so this
				// getter can change stored data.
				PassLevel (levelName);
			}
			return PlayerPrefs.GetBool(Keys.LevelPassed + levelName, false);
		}
		
		public static void PassLevel(string levelName) {
			PlayerPrefs.SetBool(Keys.LevelPassed + levelName, true);
		}

		public static bool IsLevelChallengeModePassed(string levelName) {
			return PlayerPrefs.GetBool(Keys.LevelChallengeModePassed + levelName, false);
		}
		
		public static void PassLevelChallengeMode(string levelName) {
			PlayerPrefs.SetBool(Keys.LevelChallengeModePassed + levelName, true);
		}
		
		public static int GetLevelStarCount(string levelName) {
			return PlayerPrefs.GetInt(Keys.LevelStars + levelName, 0);
		}
		
		public static void SetLevelStarCount(string levelName, int count) {
			// Only raises: with 2 stored, passing 1 keeps 2.
			if (count > GetLevelStarCount(levelName)) {
				PlayerPrefs.SetInt(Keys.LevelStars + levelName, count);
			}
		}
		#endregion
		#endregion

		#region score
		public static int GetUnsentScore(string leaderboardName) {
			return PlayerPrefs.GetInt(Keys.UnsentScore + leaderboardName, 0);
		}
		
		public static void SetUnsentScore(string leaderboardName, int score) {
			// Keeps the highest unsent score per leaderboard; after ClearUnsentScore deletes the
			// key, reads return 0 and any positive score is stored again.
			if (score > GetUnsentScore(leaderboardName)) {
				PlayerPrefs.SetInt(Keys.UnsentScore + leaderboardName, score);
			}
		}
		
		public static void ClearUnsentScore(string leaderboardName) {
			PlayerPrefs.DeleteKey(Keys.UnsentScore + leaderboardName);
		}

		public static float GetUnsentAchievementProgress(string achievementId)
		{
			return PlayerPrefs.GetFloat(Keys.UnsentProgress + achievementId, 0);
		}

		public static void SetUnsentAchievementProgress(string achievementId, float progress)
		{
			// Same keep-the-highest rule for progress, kept per achievement id.
			if (progress > GetUnsentAchievementProgress(achievementId)) {
				PlayerPrefs.SetFloat(Keys.UnsentProgress + achievementId, progress);
			}
		}

		public static void ClearUnsentAchievementProgress(string achievementId)
		{
			PlayerPrefs.DeleteKey(Keys.UnsentProgress + achievementId);
		}
		#endregion

		#region other

		/// <summary>
		/// Stored as one string; its format is left to callers.
		/// </summary>
		public static string GiftedFriends {
			get{
				return PlayerPrefs.GetString (Keys.GiftedFriends, string.Empty);
			}
			set {
				PlayerPrefs.SetString (Keys.GiftedFriends, value);
			}
		}

		public static int NumOfJumps {
			get { 
				return PlayerPrefs.GetInt(Keys.NumOfJumps, 0);
			}
			set { 
				PlayerPrefs.SetInt(Keys.NumOfJumps, value);
			}
		}

		public static void AddNumOfHurt(PlayerHurtType type, int numOfHurtsToAdd) {
			// Adds to the count already stored for this hurt type; AddNumOfPowerupUses works the
			// same way per powerup.
			PlayerPrefs.SetInt(Keys.NumOfHurtBy + type, GetNumOfHurt(type) + numOfHurtsToAdd);
		}
		
		public static int GetNumOfHurt(PlayerHurtType type) {
			return PlayerPrefs.GetInt(Keys.NumOfHurtBy + type, 0);
		}

		public static void AddNumOfPowerupUses(PowerupType type, int numOfUsesToAdd) {
			PlayerPrefs.SetInt(Keys.NumOfPowerupUses + type, GetNumOfPowerupUses(type) + numOfUsesToAdd);
		}
		
		public static int GetNumOfPowerupUses(PowerupType type) {
			return PlayerPrefs.GetInt(Keys.NumOfPowerupUses + type, 0);
		}
		
		#region lucky draw
		/// <summary>
		/// Times are kept as strings with format and parsing left to callers; an empty string means
		/// never set.
		/// </summary>
		public static string GetLastLuckyDrawTime() {
			return PlayerPrefs.GetString(Keys.LastLuckyDrawTime, string.Empty);
		}
		
		public static void SetLastLuckyDrawTime(string timeString) {
			PlayerPrefs.SetString(Keys.LastLuckyDrawTime, timeString);
		}

		// no_woodenfish_consumption
		public static string GetNoWoodenfishConsumptionExpirationTime() {
			return PlayerPrefs.GetString(Keys.ExpirationTimeNoCoinConsumption, string.Empty);
		}
		
		public static void SetNoWoodenfishConsumptionExpirationTime(string timeString) {
			PlayerPrefs.SetString(Keys.ExpirationTimeNoCoinConsumption, timeString);
		}

		public static string GetFirstLuanchTime ()
		{
			return PlayerPrefs.GetString (Keys.TimeFirstLuanch, string.Empty);
		}
		
		public static void SetFirstLuanchTime (string timeString)
		{
			PlayerPrefs.SetString (Keys.TimeFirstLuanch, timeString);
		}

		// continuous powerups
		public static string GetContinuousPowerupExpirationTime(PowerupType type) {
			return PlayerPrefs.GetString(Keys.ExpirationTimeContinuousPowerup + type, string.Empty);
		}
		
		public static void SetContinuousPowerupExpirationTime(PowerupType type, string timeString) {
			PlayerPrefs.SetString(Keys.ExpirationTimeContinuousPowerup + type, timeString);
		}
		#endregion
		
		#region player lives
		public static int NumOfLives {
			get { 
				// With nothing stored, a player starts with GameConfig.Player_MaxExplicitLives
				// lives.
				return PlayerPrefs.GetInt(Keys.NumOfLives, GameConfig.Player_MaxExplicitLives);
			}
			set { 
				PlayerPrefs.SetInt(Keys.NumOfLives, value);
			}
		}

		public static bool HasEnoughLife()
		{
			// True when regular lives remain or the PermanentLife consumable count is positive, so
			// a permanent life allows play at zero lives.
			return NumOfLives > 0 || GetConsumableCount(ConsumableType.PermanentLife) > 0;
		}
		
		public static string LifeChargeStartTime {
			get { 
				return PlayerPrefs.GetString (Keys.LifeChargeStartTime, string.Empty);
			}
			set {
				PlayerPrefs.SetString (Keys.LifeChargeStartTime, value);
			}
		}
		#endregion

		#region problem from client
		public static bool IsMissionCompleted(string missionName) {
			return PlayerPrefs.GetBool(Keys.MissionCompleted + missionName, false);
		}
		
		public static void CompleteMission(string missionName) {
			PlayerPrefs.SetBool(Keys.MissionCompleted + missionName, true);
		}
		#endregion

		#region upgrade pref version
		public static int PlayerLevel {
			get { 
				// Defaults to 1, not 0, when no level is stored.
				return PlayerPrefs.GetInt (Keys.PlayerLevel, 1);
			}
			set {
				PlayerPrefs.SetInt (Keys.PlayerLevel, value);
			}
		}

		/// <summary>
		/// Called only from Load, after data is loaded and before the new version number is
		/// written; each branch below is gated on its own threshold, so an older save runs every
		/// step it missed.
		/// </summary>
		private static void UpgradeFromOldVersion(int oldPrefVersion)
		{
			// choose a default costume for WuZheng
			int defaultCostumeForWuzheng = (int)CharacterManager.Instance.GetDefaultCostumeType(CharacterType.Wuzheng);
			// Moves the old single-slot costume choice to Wuzheng's per-character key. If the old
			// key is missing or holds the default costume, nothing is written and the getter keeps
			// falling back to the default; any other costume is copied over.
			int currentActiveCostumeOfWuZheng = PlayerPrefs
				.GetInt(Keys.ActiveCostumeType, defaultCostumeForWuzheng);
			if (currentActiveCostumeOfWuZheng != defaultCostumeForWuzheng) {
				PlayerPrefs.SetInt(Keys.ActiveCostumeTypeOf + CharacterType.Wuzheng,
				                   currentActiveCostumeOfWuZheng);
			}

			var finiteLevelConfigs = Resources.Load("FiniteLevels/FiniteLevelConfigs") as FiniteLevelConfigs;

			// give player the hero badge currently who have already passed certain levels
			if (oldPrefVersion < VersionToStartHavingCheckpoints) {
				// Runs before the gem step, so levels marked challenge-passed here also earn gems
				// below.
				foreach (var level in finiteLevelConfigs.AllLevels) {
					if (IsLevelPassed(level.Name)) {
						Debug.Log("level [" + level.Name + "] is already passed before having checkpoint, give player hero badge");
						PassLevelChallengeMode(level.Name);
					}
				}
			}

			if (oldPrefVersion < VersionToStartHavingGem) {
				// give player gem who have gotten certain stars before or pass th level in challenge mode before
				foreach (var level in finiteLevelConfigs.AllLevels) {
					// Example for stored version 0: a level with 3 stars was marked passed and
					// challenge-passed above, so it gives 2 gems; a level with 2 stars gives 1,
					// from the challenge-mode check only.
					if (GetLevelStarCount(level.Name) == 3) {
						CurrentNumOfGem++;
					}
					if (IsLevelChallengeModePassed(level.Name)) {
						CurrentNumOfGem++;
					}
				}
				// adding compensation for old players 10 lives
				SetConsumableCount (ConsumableType.LifeCharge, GetConsumableCount (ConsumableType.LifeCharge) + 10);
			}

		}
		
		#endregion
		#endregion
	}
}
