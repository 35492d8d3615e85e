/*
 * Forwards popup requests to the scene's alert window, dialogue window, achievement banner and
 * loading indicator, which are assigned in the inspector, so callers need only the singleton
 * instance. The alert overloads differ only in which optional texts and callbacks they pass on. An
 * empty cancel text makes the alert window show a single OK button. AlertUtil wraps the singleton
 * with fixed localized messages for network and login failures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Connects with static AlertWindow resource in one GameObject
/// </summary>
public class AlertManager : MonoSingleton<AlertManager> {

    #region Unity Components
    [SerializeField]
    private AlertWindow _alertWindow;
    [SerializeField]
    private AchievementBanner _achievementBanner;
    [SerializeField]
    private DialogueWindow _dialogueWindow;
    [SerializeField]
    private LoadingIndicator _loadingIndicator;

    /// <summary>
    /// Reward configs used by AlertGemReward and AlertCoinReward, so callers pass only a count.
    /// </summary>
    [SerializeField]
    private RewardConfig _gemRewardConfig;
    [SerializeField]
    private RewardConfig _coinRewardConfig;
    #endregion

    /// <summary>
    /// True while the alert, dialogue or loading popup is active. The achievement banner is not
    /// counted.
    /// </summary>
    public bool HasPopup {
        get {
            return _alertWindow.gameObject.activeSelf || _dialogueWindow.gameObject.activeSelf || _loadingIndicator.gameObject.activeSelf;
        }
    }

    #region Drawing
    //***************Alert Window
    public void AlertOk(string message, string okText) {
        // An empty cancel text and a null callback give an OK-only alert that does nothing beyond
        // closing.
        AlertOkCancel(message, okText, string.Empty, null);
    }

    public void AlertOk(string message, string okText, System.Action onOKClicked) {
        AlertOkCancel(message, okText, string.Empty, onOKClicked);
    }

    public void AlertOkCancel(string message, string okText, string cancelText, System.Action onOKClicked) {
        // No cancel callback is passed, so Cancel only closes the window.
        _alertWindow.AlertMessage(message, okText, cancelText, onOKClicked, null);
    }

    public void AlertOkCancel(string message, string okText, string cancelText, System.Action onOKClicked, System.Action onCancelClicked) {
        _alertWindow.AlertMessage(message, okText, cancelText, onOKClicked, onCancelClicked);
    }

    public void AlertSingleInput(string title, int maxNumberOfCharacters, string okText, Action<string> onOKClicked) {
        _alertWindow.AlertSingleInput(title, maxNumberOfCharacters, okText, onOKClicked);
    }

    public void AlertSingleInput(string title, int maxNumberOfCharacters, string okText, string cancelText, Action<string> onOKClicked) {
        _alertWindow.AlertSingleInput(title, maxNumberOfCharacters, okText, cancelText, onOKClicked);
    }

    public void AlertReward(RewardConfig reward, int count, System.Action onAccept = null) {
        // Range with int bounds excludes 100, so values run from 0 to 99 and half of them are
        // even. About one reward alert in two first tries to show an ad.
        if (UnityEngine.Random.Range(0, 100) % 2 == 0) {
            AdUtil.TryPopupAd();
        }
        _alertWindow.AlertReward(reward, count, onAccept);
    }

    public void AlertGemReward(int count, System.Action onAccept = null) {
        AlertReward(_gemRewardConfig, count, onAccept);
    }

    public void AlertCoinReward(int count, System.Action onAccept = null) {
        AlertReward(_coinRewardConfig, count, onAccept);
    }

    //***************Dialogue Window
    public List<DialogueConfig> GetDialogues(string sessionId) {
        return _dialogueWindow.GetDialogues(sessionId);
    }

    public void PopupDialogue(string sessionId, System.Action onSessionFinish) {
        _dialogueWindow.Popup(sessionId, onSessionFinish);
    }
    //***************Achievement Window
    public void PopupAchievement(string message, float displayTime, Action onOkButtonClicked) {
        _achievementBanner.Popup(message, displayTime, onOkButtonClicked);
    }

    public void HideAchievementBanner() {
        _achievementBanner.Hide();
    }

    //***************Loading Indicator
    public void ShowLoadingIndicator(string message) {
        _loadingIndicator.Popup(message);
    }

    public void HideLoadingIndicator() {
        _loadingIndicator.Hide();
    }
    #endregion
}

/// <summary>
/// This is a static class,you can call it anywhere,to popup message and netwrok resutl
/// </summary>
public static class AlertUtil {
    /// <summary>
    /// The error argument is not shown. The string parameter lets this method serve as an error
    /// callback, as AdminConsole does when it passes it to AdminStub.
    /// </summary>
    public static void AlertNetworkError(string error) {
        MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.MESSAGE_NETWORK_ERROR, LocalizedStrings.OK);
    }

    public static void AlertNetworkError() {
        MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.MESSAGE_NETWORK_ERROR, LocalizedStrings.OK);
    }

    /// <summary>
    /// Hides the loading indicator and then shows the same network error alert, in that order.
    /// </summary>
    public static void HideLoadingAndAlertNetworkError(string error) {
        MonoSingleton<AlertManager>.Instance.HideLoadingIndicator();
        MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.MESSAGE_NETWORK_ERROR, LocalizedStrings.OK);
    }

    public static void AlertNetworkNotAvailable() {
        MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_NETWORK_CHECK, LocalizedStrings.OK);
    }

    public static void AlertNotLogin() {
        MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.MESSAGE_NOT_LOGIN, LocalizedStrings.OK);
    }
}
