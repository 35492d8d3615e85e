/*
 * Player settings stored in PlayerPrefs as int 1 or 0, under keys made of "Settings_" plus a
 * SettingsType name. Consumable use in game, music, sound effects and tutorial default to on,
 * while button control defaults to off. Setting music or sound effects also switches AudioManager
 * at once; the other setters only write the preference.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

namespace Garlalor.WarriorMonk {
	public static class Settings
	{
		#region Private Static Fields
		/// <summary>
		/// Keeps these keys apart from other PlayerPrefs entries; for example, SettingsType.Music
		/// gives the key "Settings_Music".
		/// </summary>
		private static readonly string Prefix = "Settings_";
		#endregion

		#region Static Constructor
		static Settings()
		{

		}
		#endregion

		#region Public Static Properties
		public static bool AllowToUseConsumableInGame 
		{
			get
			{
				// Any stored non-zero value reads as true, and a missing key returns the default
				// 1.
				return PlayerPrefs.GetInt(Prefix + SettingsType.ConsumableInGame, 1) != 0;
			}
			set 
			{
				PlayerPrefs.SetInt(Prefix + SettingsType.ConsumableInGame, value ? 1 : 0);
			}
		}

		public static bool IsMusicEnabled 
		{
			get
			{
				return PlayerPrefs.GetInt(Prefix + SettingsType.Music, 1) != 0;
			}
			set 
			{
				PlayerPrefs.SetInt(Prefix + SettingsType.Music, value ? 1 : 0);
				// Playback changes immediately, so AudioManager.Instance must be available
				// whenever this setter runs.
				if(value)
					AudioManager.Instance.EnableMusic(true);
				else
					AudioManager.Instance.DisableMusic();
			}
		}

		public static bool IsSoundEffectEnabled
		{
			get 
			{
				return PlayerPrefs.GetInt(Prefix + SettingsType.SoundEffects, 1) != 0;
			}
			set 
			{
				PlayerPrefs.SetInt(Prefix + SettingsType.SoundEffects, value ? 1 : 0);
				if(value)
					AudioManager.Instance.EnableSoundEffects();
				else
					AudioManager.Instance.DisableSoundEffects();
			}
		}
        
		public static bool IsTutorialEnabled
		{
			get 
			{
				return PlayerPrefs.GetInt(Prefix + SettingsType.Tutorial, 1) != 0;
			}
            set
            {
                PlayerPrefs.SetInt(Prefix + SettingsType.Tutorial, value ? 1 : 0);
            }
        }

		public static bool IsButtonControlEnabled
		{
			get 
			{
				// The default is 0, so button control stays off until it is set.
				return PlayerPrefs.GetInt(Prefix + SettingsType.ButtonsControl, 0) != 0;
			}
			set 
			{
				PlayerPrefs.SetInt(Prefix + SettingsType.ButtonsControl, value ? 1 : 0);
			}
		}
		#endregion
	}
}
