// Stand-in for Unity's platform glue: AndroidJNI and Social do nothing here.
namespace UnityEngine {
	public static class AndroidJNI {
		public static int AttachCurrentThread() { return 0; }
	}

	public static class Social {
		public static void ShowAchievementsUI() { }
	}
}
