/*
 * Drives one popup window in three layouts: a plain message, a reward with icon and description,
 * and a titled single-line input. Each public method turns on its own content object, turns off
 * the others, sets one- or two-button mode, stores the callbacks and calls Show. The button
 * handlers wired in Awake hide the window and then run whatever callback is stored. Each new alert
 * therefore replaces the callbacks of the previous one.
 */
using System;
using Garlalor.Utils;
using UnityEngine;

public class AlertWindow : PopupWindow {

    #region Exposed Field
    [SerializeField]
    private TextMesh _messageText;

    [SerializeField]
    private GameObject _rewardInfo;
    [SerializeField]
    private tk2dSprite _rewardItemIcon;
    [SerializeField]
    private TextMesh _rewardItemText;

    [SerializeField]
    private SingleInput _singleInput;

    [SerializeField]
    private tk2dUIItem _okButton;
    [SerializeField]
    private TextMesh _okButtonText;
    [SerializeField]
    private tk2dUIItem _cancelButton;
    [SerializeField]
    private TextMesh _cancelButtonText;
    #endregion
    /// <summary>
    /// Wrap width passed to SetTextWithWordWrap for the message text.
    /// </summary>
    private static readonly float TextWide = 28f;

    #region Operation
    public void AlertMessage(string message, string okText, Action onOKClicked) {
        AlertMessage(message, okText, string.Empty, onOKClicked, null);
    }

    public void AlertMessage(string message, string okText, string cancelText, Action onOKClicked, Action onCancelClicked) {
        _rewardInfo.SetActive(false);
        _singleInput.gameObject.SetActive(false);

        // An empty cancel text means OK-only mode. Any other text shows the cancel button with
        // that label.
        if (string.IsNullOrEmpty(cancelText)) {
            SetOkMode();
        }
        else {
            SetOkCancelMode();
            _cancelButtonText.text = cancelText;
        }
        _messageText.gameObject.SetActive(true);
        _messageText.SetTextWithWordWrap(message, TextWide);
        _okButtonText.text = okText;

        OnOKClicked = onOKClicked;
        OnCancelClicked = onCancelClicked;
        Show();
    }

    /// <summary>
    /// The reward is granted in the OK handler, and onAccept runs after it. OnCancelClicked keeps
    /// the previous alert's value, but OK mode hides the cancel button.
    /// </summary>
    public void AlertReward(RewardConfig reward, int count, Action onAccept) {
        SetOkMode();

        _messageText.gameObject.SetActive(false);
        _singleInput.gameObject.SetActive(false);

        _okButtonText.text = LocalizedStrings.ACCEPT;

        _rewardInfo.SetActive(true);
        _rewardItemText.text = reward.Delegate.GetDescription(reward, count);
        //Icon
        _rewardItemIcon.SetSprite(reward.IconSpriteColleciton, reward.IconSpriteID);
        _rewardItemIcon.transform.localScale = Vector3.one * reward.SpriteSize;

        OnOKClicked = () => {
            reward.Delegate.RewardPlayer(reward, count);
            if (onAccept != null) {
                onAccept();
            }
        };

        Show();
        ExecPopupAnim();
    }

    public void AlertSingleInput(string message, int maxNumberOfCharacters, string okText, Action<string> onOKClicked) {
        AlertSingleInput(message, maxNumberOfCharacters, okText, string.Empty, onOKClicked);
    }

    public void AlertSingleInput(string message, int maxNumberOfCharacters, string okText, string cancelText, Action<string> onOKClicked) {
        _rewardInfo.SetActive(false);
        _messageText.gameObject.SetActive(false);
        _singleInput.gameObject.SetActive(true);
        _singleInput.MaxNumberOfCharacters = maxNumberOfCharacters;
        _singleInput.Title.text = message;
        if (string.IsNullOrEmpty(cancelText)) {
            SetOkMode();
        }
        else {
            SetOkCancelMode();
            _cancelButtonText.text = cancelText;
        }
        _okButtonText.text = okText;

        // The input text is read when OK is pressed. Cancel has no callback and only hides the
        // window.
        OnOKClicked = () => {
            onOKClicked(_singleInput.Message);
        };
        OnCancelClicked = null;
        Show();
    }
    #endregion

    #region Private Methods
    private void SetOkCancelMode() {
        // In two-button mode the buttons sit 2.5 units left and right of centre. OK-only mode puts
        // OK back at 0.
        _okButton.transform.SetLocalPositionX(-2.5f);
        _cancelButton.transform.SetLocalPositionX(2.5f);
        _cancelButton.gameObject.SetActive(true);
    }

    private void SetOkMode() {
        _okButton.transform.SetLocalPositionX(0);
        _cancelButton.gameObject.SetActive(false);
    }

    private void ExecPopupAnim() {
        // Starts at zero scale and tweens to full size over 0.3 seconds with a bouncing ease.
        transform.localScale = Vector3.zero;
        Go.to(transform, 0.3f, new GoTweenConfig().scale(1).setEaseType(GoEaseType.BounceOut));
    }
    #endregion

    #region Events
    private Action OnOKClicked {
        get;
        set;
    }
    private Action OnCancelClicked {
        get;
        set;
    }
    #endregion

    #region Event Handlers & Unity3D
    void Awake() {
        _okButton.OnClick += () => {
            // Hide runs before the callback, so a callback that opens another alert on this window
            // shows it after the hide.
            Hide();
            if (OnOKClicked != null) {
                OnOKClicked();
            }
        };

        _cancelButton.OnClick += () => {
            Hide();
            if (OnCancelClicked != null) {
                OnCancelClicked();
            }
        };
    }
    #endregion
}
