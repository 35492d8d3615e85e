// Stand-in for the native plug-in bindings (iRate review prompt, pop-up ads, app status report): there is no native side here, so each call does nothing and there are no ads.
public static class iRatebinding
{
	public static void signAppID(string appId) { }

	public static void setPreviewMode(bool previewMode) { }

	public static void setUsesUntilPrompt(int uses) { }

	public static void setDaysUntilPrompt(int days) { }

	public static void setRemindPeriod(float days) { }
}

public static class PopupAdBinding
{
	public static void CleanDeviceHistory() { }

	public static int GetAdListCount()
	{
		return 0;
	}

	public static void Show() { }
}

public static class AppStatusReportBinding
{
	public static void Report() { }
}
