/*
 * Shares a message to Weibo or WeChat through ShareAdapter on iOS and Android; other platforms do
 * nothing. Weibo always attaches a fresh screenshot. WeChat sends the bundled icon and app link on
 * iOS and a screenshot on Android. Screenshot shares run as coroutines that delete the old file,
 * request a capture, poll once a second until the file exists, and then pass its path on.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ShareManager : MonoSingleton<ShareManager>
{
    #region Constructor
    public ShareManager()
    {

    }
    #endregion

    #region Private Static Fields
    /// <summary>
    /// CaptureScreenshot receives only this bare name, which on mobile is written under
    /// persistentDataPath. The full path the coroutines wait on is therefore built from the same
    /// name and folder.
    /// </summary>
    private static readonly string ScreenshotFileName = "Screenshot.png";

    private static readonly string IPhoneAppUrl = "https://store.example/app/id000000000";
    #endregion

    #region Public Methods
    public void ShareToWeibo(string message)
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            StartCoroutine(ShareToWeiboUntilScreenshotReady(message, string.Format("{0}/{1}", Application.persistentDataPath, ScreenshotFileName)));
        }
    }

    public void ShareToWeixin(string message)
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ShareAdapter.ShareWeixin(LocalizedStrings.GAME_TITLE, message, Path.Combine(Application.streamingAssetsPath, "Icon.png"), IPhoneAppUrl);
        }
        else if(Application.platform == RuntimePlatform.Android)
        {
            StartCoroutine(ShareToWeixinUntilScreenshotReady(message, string.Format("{0}/{1}", Application.persistentDataPath, ScreenshotFileName)));
        }
    }
    #endregion

    #region Private Methods
    private IEnumerator ShareToWeixinUntilScreenshotReady(string message, string screenshotFilePath)
    {
        // Deleting first stops the existence check from passing on an older screenshot;
        // File.Delete does not throw when the file is absent.
        File.Delete(screenshotFilePath);

        Application.CaptureScreenshot(ScreenshotFileName);
        // Polls with no time limit; the share call is made only once the file exists.
        while(!File.Exists(screenshotFilePath))
        {
            yield return new WaitForSeconds(1f);
        }

        ShareAdapter.ShareWeixin(LocalizedStrings.GAME_TITLE, message, screenshotFilePath, null);
    }

    private IEnumerator ShareToWeiboUntilScreenshotReady(string message, string screenshotFilePath)
    {
        File.Delete(screenshotFilePath);

        Application.CaptureScreenshot(ScreenshotFileName);
        while(!File.Exists(screenshotFilePath))
        {
            yield return new WaitForSeconds(1f);
        }

        ShareAdapter.ShareWeibo(message, screenshotFilePath);
    }
    #endregion
}
