using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public static class LocalizedStrings
{
    private static Dictionary<string, string> _allStrings = null;

    public static string GAME_TITLE = "SHAOLIN RUN";
    public static string LOADING = "Loading";
    public static string BACK = "Back";
    public static string RESUME = "Resume";
    public static string RESTART = "Restart";
    public static string NEXT = "Next";
    public static string START = "Start";
    public static string HOME = "Home";
    public static string LEVEL = "Level";
    public static string MUSIC = "Music";
    public static string SFX = "SFX";
    public static string TUTORIAL = "Tutorial";
    public static string CREDITS = "Credits";
    public static string FRIENDS = "Friends";
    public static string GLOBAL = "Global";
    public static string INBOX = "Inbox";
    public static string DELETE = "Delete";
    public static string ACCEPT = "Accept";
    public static string CHECKIN = "Check in";
    public static string MISSIONS = "Missions";
    public static string REDEEM = "Redeem";
    public static string SAVEME = "Save Me";
    public static string GEM = "Gem";
    public static string ARROW = "Arrow";
    public static string TURQUOISE = "Turquoise";
    public static string BAMBOO = "Bamboo";
    public static string CREDITS_TEXT = "Producer\n \nMusic\n \nAnimation";
    public static string LEADERBOARD = "Leaderboard";
    public static string RESTORE = "Restore";

    public static string TUTORIAL_TAP_TO_START = "Tap to start";
    public static string TUTORIAL_JUMP = "Tap to jump";
    public static string TUTORIAL_GLIDE = "Touch and hold to glide over the spikes";
    public static string TUTORIAL_GLIDE2 = "Touch and hold to glide over the spikes";
    public static string TUTORIAL_JUMP_ONTO_ROPE = "Tap and jump to the top rope";
    public static string TUTORIAL_SWIPE_DOWN = "Swipe down to get off the rope";
    public static string TUTORIAL_SWIPE_DOWN2 = "Swipe down to get off the rope";
    public static string TUTORIAL_FLY = "Touch and hold to lift the lotus";
    public static string TUTORIAL_WALKONWATER = "Tap and jump to the top rope";
    public static string TUTORIAL_GOLDENBELLMANTLE = "Tap and jump to the top rope";
    public static string TUTORIAL_FINISH = "You are good to go!";

    public static string CURRENT_DISTANCE = "Current distance:";
    public static string CURRENT_COINSCOUNT = "Current coins:";
    public static string FINAL_DISTANCE = "Final distance:";


    public static string PRAYERWHEEL_NAME = "Prayer wheel";
    public static string PRAYERWHEEL_DES = "Double the value of all coins and increase time duration.";

    public static string HEART_NAME = "Heart";
    public static string HEART_DES = "Increase your heart meter by one in infinite mode.";

    public static string LOTUS_NAME = "Magic lotus leaf";
    public static string LOTUS_DES = "Level 1: Coin magnet. \nLevel 2: Coin magnet + double value coins\nLevel 3: Coin magnet + double value coins + one extra life while on lotus leaf"; 

    public static string MEGACOIN_NAME = "Mega coin";
    public static string MEGACOIN_DES = "Level 1: Increase value to 50 coins.\nLevel 2: Increase value to 100 coins.\nlevel 3: Increase value to 200 coins.";

    public static string SHELL_NAME = "Coin magnet shell";
    public static string SHELL_DES = "Increase time duration of coin magnet.";

    public static string BUDDHA_PALM500_NAME = "Mini buddha palm";
    public static string BUDDHA_PALM500_DES = "Get a 1000m head start at the begining.";


    public static string BUDDHA_PALM1000_NAME = "Super buddha palm";
    public static string BUDDHA_PALM1000_DES = "Get a 2000m head start at the begining.";

    public static string WATERWALK_NAME = "Walk on water";
    public static string WATERWALK_DES = "Let's you walk on the water once.";

    public static string GOLDENBELLMANTLE_NAME = "Golden Bell Mantle";
    public static string GOLDENBELLMANTLE_DES = "Protect you from being hurt once.";

    public static string FIRECRACKER_NAME = "Firecracker";
    public static string FIRECRACKER_DES = "Scare off Kylin";

    public static string LIFECHARGE_NAME = "Life";
    public static string LIFECHARGE_DES = "Full charge your lives immediately.";

    public static string RUSH_NAME = "Rush";
    public static string RUSH_DES = "Rush forward 500 meter.";

    public static string PERMANENTLIFE_NAME = "Full Stamina";
    public static string PERMANENTLIFE_DES = "Keep full stamina forever.";

    public static string WUZHENG_NAME = "Wu Zheng";
    public static string WUZHENG_DES = "Accept the ways of others. Respect first your own.";

    public static string WUBAO_NAME = "Wu Bao";
    public static string WUBAO_DES = "Work. Wander. Rest when I can.";
    public static string WUBAO_PRICE = "0.99";
    public static string WUBAO_FPRICE = "$0.99";
    public static string AVALIABLE_SOON_WU = "Available Soon";
    public static string AVALIABLE_SOON_PANDA = "Available Soon";

    public static string WUXING_NAME = "Wu Xing";
    public static string WUXING_DES = "Men do not beat drums before they hunt for tigers.";
    public static string WUXING_PRICE = "1.99";
    public static string WUXING_FPRICE = "$1.99";

    public static string HUIHAI_NAME = "Master Hui Hai";
    public static string HUIHAI_DES = "Never assume that because a man has no eyes, he cannot see.";
    public static string HUIHAI_PRICE = "2.99";
    public static string HUIHAI_FPRICE = "$2.99";

    public static string PANDA_NAME = "Panda";
    public static string PANDA_DES = "Default";
    public static string PANDA_PRICE = "4.99";
    public static string PANDA_FPRICE = "$4.99";

    public static string WZ_COAT_DEFAULT_NAME = "Default";
    public static string WZ_COAT_DEFAULT_DES = "Default";

    public static string WZ_COAT_GREEN_NAME = "Green";
    public static string WZ_COAT_GREEN_DES = "Green";


    public static string WZ_COAT_ORANGE_NAME = "Orange";
    public static string WZ_COAT_ORANGE_DES = "Orange";


    public static string WZ_COAT_YELLOW_NAME = "Yellow";
    public static string WZ_COAT_YELLOW_DES = "Yellow";


    public static string WZ_COAT_BLACK_NAME = "Black";
    public static string WZ_COAT_BLACK_DES = "Fear is the only darkness.";


    public static string WB_COAT_DEFAULT_NAME = "Default";
    public static string WB_COAT_DEFAULT_DES = "Default";


    public static string WB_COAT_SPORT_NAME= "Sport";
    public static string WB_COAT_SPORT_DES= "Default";


    public static string WB_COAT_YELLOW_NAME= "Yellow";
    public static string WB_COAT_YELLOW_DES= "Default";


    public static string WB_COAT_BLUE_NAME= "Blue";
    public static string WB_COAT_BLUE_DES= "Default";


    public static string WB_COAT_BY_NAME= "BYBOY";
    public static string WB_COAT_BY_DES= "Default";


    public static string  WX_COAT_DEFAULT_NAME = "Default";
    public static string  WX_COAT_DEFAULT_DES = "Default";


    public static string  WX_COAT_PINK_NAME= "Default";
    public static string  WX_COAT_PINK_DES = "Default";


    public static string WX_COAT_MEXICO_NAME= "Default";
    public static string WX_COAT_MEXICO_DES= "Default";


    public static string WX_COAT_BRUCELEE_NAME= "Default";
    public static string WX_COAT_BRUCELEE_DES= "Default";


    public static string WX_COAT_BLACK_NAME = "Default";
    public static string WX_COAT_BLACK_DES = "Default";


    public static string HH_COAT_DEFAULT_NAME = "Default";
    public static string HH_COAT_DEFAULT_DES = "Default";


    public static string HH_COAT_BLUE_NAME = "Default";
    public static string HH_COAT_BLUE_DES = "Default";


    public static string HH_COAT_GOLD_NAME= "Default";
    public static string HH_COAT_GOLD_DES= "Default";


    public static string HH_COAT_RED_NAME= "Default";
    public static string HH_COAT_RED_DES= "Default";


    public static string HH_COAT_WHITE_NAME= "Default";
    public static string HH_COAT_WHITE_DES= "Default";

    public static string PANDA_COAT_DEFAULT_NAME = "Default";
    public static string PANDA_COAT_DEFAULT_DES = "Default";

    public static string SNOW_SUIT_NAME = "Default";
    public static string SNOW_SUIT_DES = "Default";
    public static string SNOW_SUIT_PRICE = "0.99";
    public static string SNOW_SUIT_FPRICE = "$0.99";

    public static string SMALL_WOODENFISHPKG_NAME = "Bag of coins";
    public static string SMALL_WOODENFISHPKG_DES = "Get 10,000 coins.";
    public static string MID_WOODENFISHPKG_NAME = "Box of coins";
    public static string MID_WOODENFISHPKG_DES = "Get 25,000 coins.";
    public static string BIG_WOODENFISHPKG_NAME = "Chest of coins.";
    public static string BIG_WOODENFISHPKG_DES = "Get 66,000 coins.";
    public static string SUPER_WOODENFISHPKG_NAME = "Shipload of coins.";
    public static string SUPER_WOODENFISHPKG_DES = "Get 100,000 coins.";

    public static string PILE_GEMPACKAGE_NAME = "Pile of gem";
    public static string PILE_GEMPACKAGE_DES = "Get 10,000 gem.";
    public static string PILE_GEMPACKAGE_PRICE = "0.99";
    public static string PILE_GEMPACKAGE_FPRICE = "$0.99";

    public static string SMALL_GEMPACKAGE_NAME = "Bag of gem";
    public static string SMALL_GEMPACKAGE_DES = "Get 25,000 gems";
    public static string SMALL_GEMPACKAGE_PRICE = "1.99";
    public static string SMALL_GEMPACKAGE_FPRICE = "$1.99";


    public static string MID_GEMPACKAGE_NAME = "Box of gem";
    public static string MID_GEMPACKAGE_DES= "Get 66,000 gem.";
    public static string MID_GEMPACKAGE_PRICE = "4.99";
    public static string MID_GEMPACKAGE_FPRICE = "$4.99";


    public static string BIG_GEMPACKAGE_NAME = "Chest of gem";
    public static string BIG_GEMPACKAGE_DES= "Get 100,000 gem.";
    public static string BIG_GEMPACKAGE_PRICE = "9.99";
    public static string BIG_GEMPACKAGE_FPRICE = "$9.99";


    public static string SUPER_GEMPACKAGE_NAME = "Shipload of gem";
    public static string SUPER_GEMPACKAGE_DES= "Get 100,000 gem.";
    public static string SUPER_GEMPACKAGE_PRICE= "9.99";
    public static string SUPER_GEMPACKAGE_FPRICE = "$9.99";


    public static string GEN_BONUS = "(Get additional {0} gems for first buying)";
    public static string WOODENFISH_BONUS = "(Get additional {0} woddenfish for first buying)";

    public static string CURRENTLY_CHARACTER = "Current character";
    public static string CURRENTLY_COAT = "Current costume";

    public static string FINITE_MODE_CHECKPOINT = "Checkpoint";
    public static string FINITE_MODE_CHALLENGE = "Challenge";
    public static string FINITE_MODE_CHECKPOINT_DES = "You can use some checkpoints to beat the level.";
    public static string FINITE_MODE_CHALLENGE_DES = "You need to survive with only 1 life.";

    public static string STATUS_REWARD = "Reward";
    public static string STATUS_FINISHED = "Finished";

    public static string ACTIVATE = "Activate";
    public static string ACTIVATE_CHARACTER = "Activate";
    public static string ACTIVATE_ACCESSORY = "Activate";
    public static string DEACTIVATE = "Deactivate";
    public static string UNLOCK_CHARACTER = "Unlock";
    public static string AVALIABLE_SOON = "Available soon";

    public static string MAX_LEVEL = "Max Level";
    
    public static string WEIXIN_TITLE = "Share with Weixin";
    public static string WEIXIN_SUBTITLE = "Show your record";    
    public static string SHARE_TO_TIMELINE = "Share to Timeline";

    //INFINITE_SHARE_TO_TIMELINE_TEXT
    public static string INFINITE_SHARE_TO_TIMELINE_TEXT = "Share text";

    //FINITE_SHARE_TO_TIMELINE_TEXT
    public static string FINITE_SHARE_TO_TIMELINE_TEXT = "Share text";

    //GAME_SHARE_TO_TIMELINE_TEXT
    public static string GAME_SHARE_TO_TIMELINE_TEXT = "Share text";

    
    public static string POPUP_SHARE_SUCCESS = "Success!";

    public static string INFINITE_WEIBO_SHARE_TEXT = "Share text";
    public static string FINITE_WEIBO_SHARE_TEXT = "Share text";
#if DEMON_DOTA
    public static string STATS_WEIBO_SHARE_TEXT = "Share text";
    public static string RATING_TITLE="Review Demon DOTA";
    public static string RATING_TEXT = "If you enjoyed our little game and want us to make more in future, then please help us by rating and reviewing it in the App Store.Thank you!";
    public static string RATING_NOW="Help now :)";
    public static string RATING_LATER="Help later :(";
    public static string RATING_CANCEL="No, thanks";
#elif PUFFIN_RUN
    public static string STATS_WEIBO_SHARE_TEXT = "Share text";
    public static string RATING_TITLE="Review Puffin Run";
    public static string RATING_TEXT = "If you enjoyed our little game and want us to make more in future, then please help us by rating and reviewing it in the App Store.Thank you!";
    public static string RATING_NOW="Help now :)";
    public static string RATING_LATER="Help later :(";
    public static string RATING_CANCEL="No, thanks";
#else
    public static string STATS_WEIBO_SHARE_TEXT = "Share text";

    public static string RATING_TITLE="Review Shaolin Run";
    public static string RATING_TEXT = "If you enjoyed our little game and want us to make more in future, then please help us by rating and reviewing it in the App Store.Thank you!";
    public static string RATING_NOW="Help now :)";
    public static string RATING_LATER="Help later :(";
    public static string RATING_CANCEL="No, thanks";

#endif

    public static string OK = "OK";
    public static string CANCEL = "Cancel";
    
    public static string FOLLOW = "Follow";
    public static string SHARE = "Share";

    public static string DIFFICULTY_CASUAL = "Casual";
    public static string DIFFICULTY_EASY = "Normal";
    public static string DIFFICULTY_MEDIUM = "Hard";
    public static string DIFFICULTY_HARD = "Extreme";

    public static string POPUP_UPDATE = "New version available! Update now?";

    public static string POPUP_NO_ENOUGH_DISTANCE = "You need to pass {0}m to unlock the level.";
    public static string POPUP_NO_ENOUGH_DISTANCE_PAY_GEM = "You need to pass {0}m to unlock the level. Spend {1} gem to unlock it!";
    public static string POPUP_NEED_TO_FINISH_PRE_LEVELS = "You need to pass previous levels to unlock the level.";
    public static string POPUP_NEED_TO_FINISH_PRE_LEVELS_PAY_GEM = "You need to pass previous levels to unlock the level. Spend {1} gem to unlock it!";

    public static string POPUP_NO_ENOUGH_COINS =  "You don't have enough coins. Get more?";
    
    public static string POPUP_GET_FREE_COINS =  "You don't have enough coins. Get free coins now?";
    public static string POPUP_DEATH =  "Want to reborn?";
	public static string POPUP_IAP_FAILED="Unable to connect to iTunes!";
    public static string POPUP_IAP_SUCCESS="Payment successful!";
    public static string POPUP_NO_IAP="Please ensure that In-App purchasing is enabled.";
    public static string POPUP_SHARE_FAILED="Unable  to connect to Weibo!";
    public static string POPUP_NETWORK_CHECK = "No active network connection detected!";

    public static string POPUP_UNLOCK_FINITE_LEVELS = "You unlocked some finite levels, go check them!";

    public static string POPUP_UNLOCK_CHARACTER = "need {0} golden keys! Spend {1} gem to unlock it!";
    public static string POPUP_NO_ENOUGH_GEM = "You don't have enough gem. Get more?";
    public static string POPUP_BUY_PANDA =  "Spend {0} to unlock it!";
    public static string POPUP_BUY_WALKONWATER =  "Default";
    public static string POPUP_BUY_GOLDENBELLMANTLE =  "Default";

    public static string POPUP_UNLOCK_COAT =  "You need unlock that character, go right now?";
    public static string POPUP_BUY_WINTER_SUIT = "Default";
    public static string POPUP_CHANGE_CHARACTER = "You need change to that character, go right now?";

    public static string POPUP_RESTORE =  "Restore all the purchased?";
    public static string POPUP_PENDING =  "Transaction Pending！";
    public static string POPUP_RESTORE_FAILED="Restore failed!";
    
#if UNITY_IPHONE
    public static string POPUP_NOT_LOGON_GAMECENTER="You need to log onto GameCenter.";
#else
    public static string POPUP_NOT_LOGON_GAMECENTER="You need to login.";
#endif

    public static string POPUP_NOT_ENOUGH_LIVES="You don't have enough lives, use one stamina bottle?";
    public static string POPUP_FULL_LIVES="You have enough lives, no need to buy.";

    public static string POPUP_MAKE_SURE_TO_SKIP_MISSION="Do you want to spend {0} {1} to skip this mission?";

    public static string POPUP_QUIT = "Quit game?";

    public static string POPUP_INPUT_REDEEM_CODE = "Please enter redeem code";
    public static string POPUP_INVALID_REDEEM_CODE = "Invalid redeem code";
    public static string POPUP_REDEEM_SUCCESS = "Redeem succeeded";
    public static string POPUP_SEND_DATA_TO_SERVER = "Are you sure to send data to server?";
    public static string POPUP_FETCH_DATA_FROM_SERVER = "Are you sure to fetch data from server?";

    public static string POPUP_UNLOCK_MYSTERIOUS_GEM_PACK = "You found a mysterious gem pack!";
    

    public static string FINITE_MES_PERFECT = "Perfect!";
    public static string FINITE_MES_VERYGOOD = "Awesome!";
    public static string FINITE_MES_GOOD = "Good!";
    public static string FINITE_MES_PASS = "Pass!";
    public static string FINITE_MES_BAD = "Try harder!";

    public static string RECORD = "Record";
    public static string NEW_RECORD = "New record!";
    public static string NEW_LEVEL = "New";
    public static string PASS_LEVEL = "Pass";


    public static string BEST_DISTANCE = "Distance best";
    public static string BEST_WOODENFISH = "Most coins per round";
    public static string TOTAL_DISTANCE = "Total distance";
    public static string TOTAL_WOODENFISH = "Coin total";
    public static string TOTAL_LEAF = "Golden key total";
    public static string TOTAL_BADGE = "Hero badge total";

    public static string TIME_MINUTE = "min";

    public static string DAY_LOCAL_NOTIFICATION = "Go to Lucky Draw!";
    public static string WEEK_LOCAL_NOTIFICATION = "Do you remember me?";
    public static string MONTH_LOCAL_NOTIFICATION = "Wow, thank you for keeping me!";

    public static string LOGIN_WITH_WEIBO = "Connect Weibo";
    public static string CONNECT_WEIBO = "Connect Weibo";
    public static string PLAY_WITHOUT_LOGIN = "Try the game anonymously";

    public static string MESSAGE_NOT_LOGIN = "You haven't logged in.";
    public static string MESSAGE_NETWORK_BUSY = "Network is busy, please try later.";
    public static string MESSAGE_NETWORK_ERROR = "Network error, please try later.";
    public static string MESSAGE_LOGGING_SERVER = "Logging onto server";

    public static string MESSAGE_SEND_LIFE_TO_YOU = "Send a life bottle to you.";

    public static string LOADING_FRIENDS = "Loading Friends";
    public static string LOADING_MESSAGES = "Loading Messages...";
    public static string LOADING_SCORE = "Loading Scores...";

    public static string ADD_FRIEND = "Add Friend";
    public static string IMPORT_WEIBO_FRIENDS = "Import Weibo Friends";

    //FINITELEVEL NAME
    public static string FINITE_LEVEL_C_001_TITLE = "C_001";
    public static string FINITE_LEVEL_C_002_TITLE = "C_002";
    public static string FINITE_LEVEL_C_003_TITLE = "C_003";
    public static string FINITE_LEVEL_C_004_TITLE = "C_004";
    public static string FINITE_LEVEL_C_005_TITLE = "C_005";
    public static string FINITE_LEVEL_C_006_TITLE = "C_001";
    public static string FINITE_LEVEL_C_007_TITLE = "C_002";
    public static string FINITE_LEVEL_C_008_TITLE = "C_003";
    public static string FINITE_LEVEL_C_009_TITLE = "C_004";
    public static string FINITE_LEVEL_C_010_TITLE = "C_005";
    public static string FINITE_LEVEL_C_011_TITLE = "C_005";
    public static string FINITE_LEVEL_C_089_TITLE = "C_089";
    public static string FINITE_LEVEL_C_090_TITLE = "C_090";
    public static string FINITE_LEVEL_C_091_TITLE = "C_091";
    public static string FINITE_LEVEL_C_092_TITLE = "C_092";
    public static string FINITE_LEVEL_C_093_TITLE = "C_093";
    public static string FINITE_LEVEL_C_094_TITLE = "C_094";
    public static string FINITE_LEVEL_C_095_TITLE = "C_095";
    public static string FINITE_LEVEL_C_096_TITLE = "C_096";
    public static string FINITE_LEVEL_C_097_TITLE = "C_097";
    public static string FINITE_LEVEL_C_098_TITLE = "C_098";
     public static string FINITE_LEVEL_C_099_TITLE = "C_099";

    public static string FINITE_LEVEL_E_001_TITLE = "E_001";
    public static string FINITE_LEVEL_E_002_TITLE = "E_002";
    public static string FINITE_LEVEL_E_003_TITLE = "E_003";
    public static string FINITE_LEVEL_E_004_TITLE = "E_004";
    public static string FINITE_LEVEL_E_005_TITLE = "E_005";
    public static string FINITE_LEVEL_E_006_TITLE = "E_006";
    public static string FINITE_LEVEL_E_007_TITLE = "E_007";
    public static string FINITE_LEVEL_E_008_TITLE = "E_008";

    public static string FINITE_LEVEL_M_001_TITLE = "M_001";
    public static string FINITE_LEVEL_M_002_TITLE = "M_002";
    public static string FINITE_LEVEL_M_003_TITLE = "M_003";
    public static string FINITE_LEVEL_M_004_TITLE = "M_004";
    public static string FINITE_LEVEL_M_005_TITLE = "M_005";

    public static string FINITE_LEVEL_H_001_TITLE = "H_001";
    public static string FINITE_LEVEL_H_002_TITLE = "H_002";
    public static string FINITE_LEVEL_H_003_TITLE = "H_003";
    public static string FINITE_LEVEL_H_004_TITLE = "H_004";
    public static string FINITE_LEVEL_H_005_TITLE = "H_005";


    public static string MISSION_DISTANCE = "Reach {0}m in a round";
    public static string MISSION_WOODENFISH = "Gain {0} coins in a round";
    public static string MISSION_GOLDENLEAF = "Gain {0} golden key in a level";
    public static string MISSION_TOTAL_GOLDENLEAF = "Gain {0} golden keys in total";
    public static string MISSION_ITEM = "Use {0}";

    public static string MISSION_POWERUP = "Use {0} {1} times in a round";
    public static string MISSION_POWERUP_GAIN = "Gain {0} {1} in a round";


    public static string MISSION_TOTAL_FINITELEVEL_PLAY = "Attemp {0} times in adventure mode";

    public static string MISSION_HEROBADGE = "Gain {0} hero badge";


    public static string MISSION_JUMP = "Jump {0} times in a round";

    public static string MISSION_GLIDE = "Glide {0} times in a round";
    public static string MISSION_STOMP = "Swipe down {0} times in a round";
    public static string MISSION_ROCKET = "Ride on rocket {0} times in a round";

    public static string MISSION_STAMP_ON_ROBOT = "Stamp on robot {0} times in a round";
    public static string MISSION_BIG_JUMP_ON_DRUM = "Big jump from drum";
    public static string MISSION_BIG_JUMP_ON_FROG = "Big jump from frog";

    public static string MISSION_COSTUME = "Change to a new costume";
    public static string MISSION_CHARACTER = "Change to a new character";

    public static string MISSION_SAVEME = "Save once in a round";

    public static string COIN_TYPE_NAME_Small = "Small Coin";
    public static string COIN_TYPE_NAME_Medium = "Medium Coin";
    public static string COIN_TYPE_NAME_Big = "Big Coin";

    //skill introduion
    public static string SKYSKILL = "default";
    public static string SKYSKILL_TITLE = "default";

    public static string WUBAO_SPECIALSKILL = "default";
    public static string WUBAO_SPECIALSKILL_TITLE = "default";

    public static string WUXING_SPECIALSKILL = "default";
    public static string WUXING_SPECIALSKILL_TITLE = "default";

    public static string HUIHAI_SPECIALSKILL = "default";
    public static string HUIHAI_SPECIALSKILL_TITLE = "default";

    public static string PANDA_SPECIALSKILL = "default";
    public static string PANDA_SPECIALSKILL_TITLE = "default";

    public static string PANDA_WALKONWATER = "can walk on water in max level";
    public static string PANDA_WALKONWATER_TITLE = "default";
    public static string PANDA_CAN_WALKONWATER = "can walk on water";

    //mystious Pack

    public static string POPUP_UNLOCK_MYSTERIOUS_NORMAL_PACK = "You found a mysterious gem pack again!";
    public static string UPGRADE = "Upgrade";

    public static string POPUP_UNLOCK_ITEMS = "Unlock items right now?";

    public static string SCROLL_CONGRATULATION_TEXT = "Congratulations! You passed {0}m!";

    //Notification Subtitle
    public static string LOCAL_NOTIFICATION_SUBTITLE= "default";

    //Notification TICKER
    public static string DAY_LOCAL_NOTIFICATION_TICKER = "Go to Lucky Draw!";
    public static string THREE_DAY_LOCAL_NOTIFICATION_TICKER = "default";
    public static string WEEK_LOCAL_NOTIFICATION_TICKER = "Do you remember me?";
    public static string HALF_MONTH_LOCAL_NOTIFICATION_TICKER = "default";
    public static string MONTH_LOCAL_NOTIFICATION_TICKER = "Wow, thank you for keeping me!";
    public static string FULL_EXPLICIT_LIVE_LOCAL_NOTIFICATION_TICKER ="default";

    //Login Page
    public static string CONNECT_WITH_WEIBO = "defanlt";
    public static string CONNECT_WITH_WANDOUJIA = "default";
    public static string WANDOUJIA = "Wandoujia";

    //Lucky Draw
    public static string EVENT_TEXT = "default";
    public static string POPUP_EVENT_51 = "default";
    public static string POPUP_EVENT_60 = "default";
    public static string POPUP_EVENT_80 = "default";
    public static string POPUP_EVENT_100 = "default";
    public static string POPUP_EVENT_200 = "default";
    public static string POPUP_EVENT_300 = "default";
    public static string POPUP_EVENT_400 = "default";
    public static string POPUP_EVENT_500 = "default";
    public static string POPUP_EVENT_3801 = "default";

    //Item Price
    public static string  ADDITIONAL_WOODENFISH_PERCENTAGE = "default";

    public static string BIG_GIFT_BAG = "default";
    public static string SMALL_GIFT_BAG = "default";

    public static string SCROLL_CONGRATULATION_NEWRECORD   = "default";

    public static string WANDOUJIA_TIPS = "default";

    public static string DECLARATION = "default";
    

  
    static LocalizedStrings()
    {
        UpdateLocalization(LanguageCode.ZH);
    }

    public static string Get(string key)
    {
        if (_allStrings.ContainsKey(key)) 
        {
            return _allStrings[key];
        } 
        return "MISSING LANG:" + key;
    }

    public static void UpdateLocalization (LanguageCode type)
    {
        TextAsset textAsset = Resources.Load("Languages/" + type.ToString() + "_Strings", typeof(TextAsset)) as TextAsset;
        if (textAsset != null)
        {
            XMLParser parser = new XMLParser();
            Hashtable main = (Hashtable)parser.Parse(textAsset.text);
            
            UpdateAllStrings(main);
            
            var fields = typeof(LocalizedStrings).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            
            foreach (var item in fields)
            {
                string itemValue;
                if (_allStrings.TryGetValue(item.Name, out itemValue))
                {
                    item.SetValue(null, itemValue);
                }
            }
        }
    }
    
    private static void UpdateAllStrings(Hashtable main)
    {
        if ((object)_allStrings == null)
        {
            _allStrings = new Dictionary<string, string>();
        }
        
        _allStrings.Clear();

        if (main != null)
        {
            Hashtable firstHashTable = ((ArrayList)main["entries"])[0] as Hashtable;
            
            ArrayList allEntries = firstHashTable["entry"] as ArrayList;
            
            foreach (Hashtable entry in allEntries)
            {
                string stringKey = ((string)(entry["@name"])).Trim();
                string stringValue = (entry["_text"] + string.Empty).Trim();
                stringValue = StringExtensions.UnescapeXML(stringValue);
                
                _allStrings[stringKey] = stringValue;
            }
        }
    }
}
