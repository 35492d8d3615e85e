/*
 * Static wrapper around ShareSDK for Weibo and QZone login, Weibo and WeChat Moments sharing, and
 * logout. InitShareSDK must run first, since it names the scene object that receives SDK callbacks
 * and opens the SDK. Share and login calls pass private handlers that sort each result by state
 * and platform. Those handlers forward the result through the public static Action fields, which
 * callers assign to hear outcomes. StopShareSDK closes the SDK.
 */
using System;
using System.Collections;

using UnityEngine;
using cn.sharesdk.unity3d;
using Garlalor.WarriorMonk;

public class ShareSdkManager
{
    #region Public Static Delegate - Callback Methods
    /// <summary>
    /// Login callbacks get the state name on success and the SDK's error_msg text on failure.
    /// </summary>
    public static Action<string> OnWeiboLoginSucceeded, OnQZoneLoginSucceeded;
    public static Action<string> OnWeiboLoginFailed, OnQZoneLoginFailed;
    /// <summary>
    /// Share callbacks receive the state name as their string, on failure as well as success.
    /// </summary>
    public static Action<string> OnWeiboShareSucceeded, OnWeChatShareSucceeded;
    public static Action<string> OnWeiboShareFailed, OnWeChatShareFailed;

    /// <summary>
    /// Cancel callbacks carry no data.
    /// </summary>
    public static Action OnWeiboLoginCanceled, OnQZoneLoginCanceled;
    public static Action OnWeiboShareCanceled, OnWeChatShareCanceled;
    #endregion

    #region Public Static Methods
    public static void ShareToWeibo(Hashtable content)
    {
        ShareResultEvent resultEvent = new ShareResultEvent(ShareResultHandler);
        // The platform is passed as its int value and the content table as given; the outcome
        // arrives later in ShareResultHandler.
        ShareSdkUtils.getInstance().onekeyShare((int)PlatformType.SinaWeibo, content, resultEvent);
    }

    public static void ShareToWeixin(Hashtable content)
    {
        ShareResultEvent resultEvent = new ShareResultEvent(ShareResultHandler);
        // This targets WeChat Moments, which is the platform ShareResultHandler checks before
        // calling the WeChat share fields.
        ShareSdkUtils.getInstance().onekeyShare((int)PlatformType.WeChatMoments, content, resultEvent);
    }

    public static void InitShareSDK(string gameObjectName)
    {
        // This name should be the one which contains ShareSDK Component
        if(string.IsNullOrEmpty(gameObjectName))
        {
            // A null or empty name falls back to the object called "Main Camera".
            gameObjectName = "Main Camera";
        }
        ShareSDK.setCallbackObjectName(gameObjectName);
        ShareSDK.open("YOUR_SHARESDK_APP_KEY"); //替换成你在ShareSDK官方网站上注册的应用所拥有的AppKey
    }

    public static void LogoutWeibo()
    {
        // Removes the stored Weibo authorization.
        ShareSDK.cancelAuthorie(PlatformType.SinaWeibo);
    }

    public static void LogoutQZone()
    {
        ShareSDK.cancelAuthorie(PlatformType.QZone);
    }

    public static void StopShareSDK()
    {
        ShareSDK.close();
    }

    public static void Login(PlatformType type)
    {
        AuthResultEvent resultEvent = new AuthResultEvent(AuthResultHandler);
        // The result arrives later in AuthResultHandler.
        ShareSDK.authorize(type, resultEvent);
    }

    public static void LoginWithWeibo()
    {
        Login(PlatformType.SinaWeibo);
    }

    public static void LoginWithQZone()
    {
        Login(PlatformType.QZone);
    }
    #endregion
    
    #region Private Static Methods - Event Handler
    // Authorize Event Handler
    private static void AuthResultHandler(ResponseState state, PlatformType type, Hashtable error)
    {
        // Login callbacks are invoked directly, without null checks, so each one must be assigned
        // before logging in on its platform. Results for any other platform are dropped.
        if (state == ResponseState.Success)
        {
            if (type == PlatformType.SinaWeibo)
            {
                OnWeiboLoginSucceeded(state.ToString());
            }
            else if (type == PlatformType.QZone)
            {
                OnQZoneLoginSucceeded(state.ToString());
            }
        }
        else if (state == ResponseState.Fail)
        {
            if (type == PlatformType.SinaWeibo)
            {
                // The failure text is read from the "error_msg" entry of the error table.
                OnWeiboLoginFailed(error["error_msg"].ToString());
            }
            else if (type == PlatformType.QZone)
            {
                OnQZoneLoginFailed(error["error_msg"].ToString());
            }
        }
        else if (state == ResponseState.Cancel)
        {
            if (type == PlatformType.SinaWeibo)
            {
                OnWeiboLoginCanceled();
            }
            else if (type == PlatformType.QZone)
            {
                OnQZoneLoginCanceled();
            }
        }
    }

    private static void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {
        // Share callbacks are null-checked, so any of them may be left unassigned; results for
        // other platforms are ignored.
        if (state == ResponseState.Success)
        {
            if (type == PlatformType.SinaWeibo)
            {
                if (OnWeiboShareSucceeded != null) OnWeiboShareSucceeded(state.ToString());
            }
            else if (type == PlatformType.WeChatMoments)
            {
                if (OnWeChatShareSucceeded != null) OnWeChatShareSucceeded(state.ToString());
            }
        }
        else if (state == ResponseState.Fail)
        {
            if (type == PlatformType.SinaWeibo)
            {
                // On failure only the state name is passed on, not the contents of the error
                // table.
                if (OnWeiboShareFailed != null) OnWeiboShareFailed(state.ToString());
            }
            else if (type == PlatformType.WeChatMoments)
            {
                if (OnWeChatShareFailed != null) OnWeChatShareFailed(state.ToString());
            }
        }
        else if (state == ResponseState.Cancel)
        {
            if (type == PlatformType.SinaWeibo)
            {
                if (OnWeiboShareCanceled != null) OnWeiboShareCanceled();
            }
            else if (type == PlatformType.WeChatMoments)
            {
                if (OnWeChatShareCanceled != null) OnWeChatShareCanceled();
            }
        }
    }
    #endregion
}
