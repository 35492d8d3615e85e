/*
 * Drives a statistics page. On enable it fills the labels from saved player records and level star
 * and badge totals, and wires its buttons; on disable it unwires them. Every frame it shows or
 * hides the player name, login and logout controls from the current authentication state. Logout
 * clears the stored network id and user name and asks the profile window to refresh, while the
 * share buttons pass one localized text to the share manager.
 */
using UnityEngine;
using Garlalor.WarriorMonk;
using Garlalor;

public class StatsPage : MonoBehaviour
{
    [SerializeField]
    PlayerProfileWindow _playerProfileWindow;
    [SerializeField]
    TextMesh _bestDistance;
    [SerializeField]
    TextMesh _bestWoodenfish;
    [SerializeField]
    TextMesh _totalDistance;
    [SerializeField]
    TextMesh _totalWoodenfish;
    [SerializeField]
    TextMesh _totalLeaf;
    [SerializeField]
    TextMesh _totalBadges;
    [SerializeField]
    tk2dUIItem _gameCenterButton;
    [SerializeField]
    tk2dUIItem _loginButton;
    [SerializeField]
    tk2dUIItem _logoutButton;
    [SerializeField]
    tk2dUIItem _weiboShareButton;
    [SerializeField]
    tk2dUIItem _weixinShareButton;
    [SerializeField]
    TextMesh _playerName;
    [SerializeField]
    FiniteLevelConfigs _finiteLevels;
    [SerializeField]
    LoginController _loginController;

    /// <summary>
    /// Separator between each localized label and its value, e.g. label, then colon and spaces,
    /// then 120m.
    /// </summary>
    private static readonly string Colon = ":   ";

    /// <summary>
    /// Handlers are added here and removed in OnDisable, so enabling and disabling the page any
    /// number of times leaves each button with one subscription.
    /// </summary>
    void OnEnable()
    {
        _gameCenterButton.OnClick += ShowLeaderboardUI;
        _weiboShareButton.OnClick += OnWeiboShareClicked;
        _weixinShareButton.OnClick += OnWeixinShareClicked;
        _loginButton.OnClick += OnLoginClicked;
        _logoutButton.OnClick += OnLogOutClicked;
        _bestDistance.text = LocalizedStrings.BEST_DISTANCE + Colon + PlayerPreservation.BestDistance + "m";
        _bestWoodenfish.text = LocalizedStrings.BEST_WOODENFISH + Colon + PlayerPreservation.BestNumOfCoinPerRound;
        _totalDistance.text = LocalizedStrings.TOTAL_DISTANCE + Colon + PlayerPreservation.TotalDistance + "m";
        _totalWoodenfish.text = LocalizedStrings.TOTAL_WOODENFISH + Colon + PlayerPreservation.TotalCollectedCoins;
        // Leaf and badge lines show earned over total, e.g. 12/30.
        _totalLeaf.text = LocalizedStrings.TOTAL_LEAF + Colon + _finiteLevels.PlayerStarsCount + "/" + _finiteLevels.TotalStarsCount;
        _totalBadges.text = LocalizedStrings.TOTAL_BADGE + Colon + _finiteLevels.PlayerBadgesCount + "/" + _finiteLevels.TotalBadgesCount;
        _weixinShareButton.gameObject.SetActive(true);
    }

    void OnDisable()
    {
        _gameCenterButton.OnClick -= ShowLeaderboardUI;
        _weiboShareButton.OnClick -= OnWeiboShareClicked;
        _weixinShareButton.OnClick -= OnWeixinShareClicked;
        _loginButton.OnClick -= OnLoginClicked;
        _logoutButton.OnClick -= OnLogOutClicked;
    }

    private void OnLogOutClicked()
    {
        // Logout does nothing unless the device is online and a player is logged in.
        if (SocialAdapter.IsOnline() && PlayerPreservation.IsPlayerLoggedIn)
        {
            if (ShareAdapter.IsWeiboLoggedIn)
            {
                // The stored login info is cleared only from the remote logout callback, while the
                // local session is logged out right away without waiting for it.
                WeiboStub.Logout(
                    cn.sharesdk.unity3d.ShareSDK.getToken(cn.sharesdk.unity3d.PlatformType.SinaWeibo),
                    res =>
                    {
                        ClearLoginInfo();
                    },
                    null
                );
                ShareAdapter.LogoutWeibo();
            }
            else
            {
                ClearLoginInfo();
            }
        }
    }

    private void ClearLoginInfo()
    {
        PlayerPreservation.UserNetworkID = string.Empty;
        PlayerPreservation.UserName = string.Empty;
        PlayerProfileWindow.RequestRefresh();
    }

    private void OnLoginClicked()
    {
        _playerProfileWindow.ShowLoginWindow();
    }

    private void OnWeiboShareClicked()
    {
        ShareToWeibo();
    }

    private void OnWeixinShareClicked()
    {
        ShareToWeixin();
    }

    private void OnLoginSucceeded()
    {
        _playerName.text = PlayerPreservation.UserName;
        ShareToWeibo();
    }

    private void ShareToWeibo()
    {
        ShareManager.Instance.ShareToWeibo(LocalizedStrings.STATS_WEIBO_SHARE_TEXT);
    }

    private void ShareToWeixin()
    {
        ShareManager.Instance.ShareToWeixin(LocalizedStrings.STATS_WEIBO_SHARE_TEXT);
    }

    private void ShowLeaderboardUI()
    {
        SocialAdapter.ShowLeaderboardUI();
    }

    void Update()
    {
        _playerName.gameObject.SetActive(SocialAdapter.IsAuthenticated());
        // The login button is hidden once authenticated and on the iPhone player platform.
        _loginButton.gameObject.SetActive(!SocialAdapter.IsAuthenticated() && Application.platform != RuntimePlatform.IPhonePlayer);
        _logoutButton.gameObject.SetActive(PlayerPreservation.IsPlayerLoggedIn);
        // Rewritten every frame with a fixed greeting around the social user name in quotes.
        _playerName.text = "欢迎师兄\"" + SocialAdapter.UserName + "\"";
    }
}
