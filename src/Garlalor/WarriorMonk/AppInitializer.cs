/*
 * Runs the app's one-time startup: on Android, the thread attach and session start; then the store
 * product request, share setup, frame rate, touch and localization settings, and loading saved
 * player data and prefabs before anything reads them. A first launch is detected by an empty
 * stored launch time, and it seeds starting resources and schedules reminder notifications.
 * Startup then restores the active character and costume, hooks DraggableArea to the tk2d input
 * toggles and authenticates the social service. Destroy stops the session and the share adapter,
 * and the version check parses a store lookup reply and offers an update.
 */
using UnityEngine;
using System.Collections;

namespace Garlalor.WarriorMonk {
	public class AppInitializer {
		public static void Init() {
			if(Application.platform == RuntimePlatform.Android) {
				// The current thread is attached to the Java VM before any Android-side calls are
				// made from it.
				AndroidJNI.AttachCurrentThread();
				TalkingDataUtil.StartSession();
			}
            Iap.Delegate.StartProductListRequest();

			ShareAdapter.Init();


			// Set other configs.
			Application.targetFrameRate	= 60;
			Input.multiTouchEnabled		= false;
			// Initialize Preferences
			if (Application.systemLanguage == SystemLanguage.Chinese) {
				LocalizedStrings.UpdateLocalization(LanguageCode.ZH);
			}
			else {
				LocalizedStrings.UpdateLocalization(LanguageCode.ZH);
			}

			PowerupUtil.Init();
			// Saved data loads before the first-launch check and the character setup below,
			// because both read it.
			PlayerPreservation.Load();
			Prefabs.Load();
			ExpirableContentManager.UpdateAllTime();

			// First-launch seeding: both time stamps get the same current time string, the player
			// gets 10 life charges and 2000 wooden fish, and the reminders are scheduled once.
			if (string.IsNullOrEmpty(PlayerPreservation.GetFirstLuanchTime())) {
				var now = System.DateTime.Now;
				PlayerPreservation.SetFirstLuanchTime(now.ToString());
				PlayerPreservation.SetLastLuckyDrawTime(now.ToString());
				PlayerPreservation.SetConsumableCount(ConsumableType.LifeCharge, 10);
				PlayerPreservation.CurrentNumOfWoodenfish = 2000;
				Settings.AllowToUseConsumableInGame = true;
				InitLocalNotification();
			}

            MonoSingleton<CharacterManager>.Instance.SetCharacter(PlayerPreservation.CurrentActiveCharacterType);
            MonoSingleton<CharacterManager>.Instance.SetCharacterCostume(PlayerPreservation.GetCurrentActiveCostumeType(PlayerPreservation.CurrentActiveCharacterType));
            // DraggableArea calls these delegates to switch tk2d UI input on and off.
            DraggableArea.EnableGUI = EnableTk2dGui;
            DraggableArea.DisableGUI = DisableTk2dGui;
            SocialAdapter.Authenticate();
		}

		public static void Destroy() {
			TalkingDataUtil.StopSession();
			ShareAdapter.Destroy();
		}

        // TK2D Utility
        public static void EnableTk2dGui() {
            tk2dUIManager.Instance.InputEnabled = true;
        }

        public static void DisableTk2dGui() {
            tk2dUIManager.Instance.InputEnabled = false;
        }

		
		private static void CheckVersion() {
			Garlalor.Utils.HttpRequestUnity.Get("https://itunes.apple.com/lookup?id=APP_STORE_ID", OnGetLatestVersion, (string error) => { Debug.Log(error); });
		}

		private static void InitLocalNotification() {
			// 86400 is the number of seconds in a day, and the later delays are 3, 7, 15 and 30
			// times it, matching the day, three-day, week, half-month and month messages.
			AndroidUtils.scheduleNotification(
				86400,
				LocalizedStrings.GAME_TITLE,
				LocalizedStrings.DAY_LOCAL_NOTIFICATION_TICKER, 
				LocalizedStrings.DAY_LOCAL_NOTIFICATION_TICKER);

			AndroidUtils.scheduleNotification(
				259200,
				LocalizedStrings.GAME_TITLE,
				LocalizedStrings.THREE_DAY_LOCAL_NOTIFICATION_TICKER, 
				LocalizedStrings.THREE_DAY_LOCAL_NOTIFICATION_TICKER);

			AndroidUtils.scheduleNotification(
				604800,
				LocalizedStrings.GAME_TITLE,
				LocalizedStrings.WEEK_LOCAL_NOTIFICATION_TICKER,
				LocalizedStrings.WEEK_LOCAL_NOTIFICATION_TICKER);

			AndroidUtils.scheduleNotification(
				1296000,
				LocalizedStrings.GAME_TITLE,
				LocalizedStrings.HALF_MONTH_LOCAL_NOTIFICATION_TICKER,
				LocalizedStrings.HALF_MONTH_LOCAL_NOTIFICATION_TICKER);

			AndroidUtils.scheduleNotification(
				2592000,
				LocalizedStrings.GAME_TITLE,
				LocalizedStrings.MONTH_LOCAL_NOTIFICATION_TICKER,
				LocalizedStrings.MONTH_LOCAL_NOTIFICATION_TICKER);
		}
		
		private static void OnGetLatestVersion(string res) {
			Hashtable hashtableData	= XUPorterJSON.MiniJSON.jsonDecode(res) as Hashtable;
			// MiniJSON decodes numbers as double, so the count has to be unboxed as double.
			double resultCount	= (double)hashtableData["resultCount"];
			
			if(resultCount > 0) {
				ArrayList resultData			    = hashtableData["results"] as ArrayList;
				Hashtable itemInfo			    = resultData[0] as Hashtable;
				string version			    = (string)itemInfo["version"];
				Debug.Log("Latest version: " + version);
				
				// This is plain string inequality: a reply version of "1.2" against a bundle
				// version of "1.1" shows the prompt, and choosing OK opens the store page.
				if(version != GameConfig.IPhoneBuddleVersion) {
					MonoSingleton<AlertManager>.Instance.AlertOkCancel(LocalizedStrings.POPUP_UPDATE, 
															LocalizedStrings.OK, 
															LocalizedStrings.CANCEL, 
					() => {
						Application.OpenURL("https://itunes.apple.com/cn/app/wu-seng-kuai-pao/idAPP_STORE_ID");
					});
				}
			}
		}
		
	} // AppInitializer

} // namespace Garlalor.WarriorMonk
