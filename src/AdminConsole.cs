/*
 * Draws an immediate-mode admin screen with two pages, chosen by a toggle row: one creates redeem
 * codes and the other sends notifications. Each OnGUI pass draws the page toggle and then that
 * page's controls. The selection indices and text fields live in instance fields, so their values
 * carry from pass to pass. Controls that pick a reward rebuild _messageString from a template,
 * which overwrites the editable message text. The submit button goes through _button_OnClick,
 * which needs a login and a confirmation before CreateRedeemCode or SendNotification parses the
 * fields, builds a RequestMessage and calls AdminStub, whose callbacks report the outcome through
 * AlertManager.
 */
using System;
using System.Collections.Generic;
using Garlalor.WarriorMonk;
using UnityEngine;

public class AdminConsole : MonoBehaviour {
    /// <summary>
    /// Draws the items as equal-width toggles across rect and returns the chosen index. Clicking
    /// the active toggle again returns false without changing selected, so one item stays selected.
    /// Example: clicking item 0 while 1 is selected sets selected to 0 at the first toggle, so the
    /// second toggle is drawn off and returns false, and the result is 0.
    /// </summary>
    public static int ToggleList(Rect rect, int selected, GUIContent[] items) {
        // Clamps selected into the item range first, e.g. 5 with three items becomes 2 and -1
        // becomes 0.
        selected = selected < 0 ? 0 : selected >= items.Length ? items.Length - 1 : selected;

        // Each toggle gets an equal share of the width: 200 pixels over the two page titles gives
        // 100 each.
        float width = rect.width / items.Length;

        // Inside the group, toggle rects are relative to rect's corner, which is why x starts at
        // 0.
        GUI.BeginGroup(rect);
        for (int i = 0; i < items.Length; ++i) {
            bool result = GUI.Toggle(new Rect(i * width, 0, width, rect.height), selected == i, items[i]);

            // Later toggles are drawn with the updated selected value, so a click moves the
            // selection instead of leaving two toggles on.
            if (result) {
                selected = i;
            }
        }
        GUI.EndGroup();

        return selected;
    }

    #region Private Message

    [SerializeField]
    private LoginWindow _loginWindow;
    [SerializeField]
    private tk2dUIItem _button;
    [SerializeField]
    private tk2dTextMesh _buttonText;

    /// <summary>
    /// String.Format puts the coin count or a pack description at {0} in these templates.
    /// </summary>
    private const string MessageCoin = "亲，恭喜您获得木鱼礼包，打开后可获得木鱼{0}个,请查收";
    private const string MessagePack = "亲，恭喜您获得大礼包，打开后可获得{0},请查收";

    /// <summary>
    /// Sent as the message body. It is regenerated from the templates whenever a reward control
    /// changes, which discards manual edits.
    /// </summary>
    private string _messageString = String.Empty;
    private string _recipientName = String.Empty;
    /// <summary>
    /// Kept as raw typed text and only trimmed and parsed on submit.
    /// </summary>
    private string _rewardCount = String.Empty;
    private string _redeemCodeQuantity = String.Empty;

    private int _currentPageIndex = 0;
    private GUIContent[] _pageTitles;

    private int _currentRedeemTypeIndex = 0;
    private GUIContent[] _redeemTypeTitles;

    private int _currentMessageTypeIndex = 0;
    private GUIContent[] _messageTypeTitles;

    private int _currentValidationIndex = 0;
    private GUIContent[] _validationTypeTitles;

    private int _currentScopeIndex = 0;
    private GUIContent[] _scopeTitles;

    /// <summary>
    /// Index into _packIDs, whose entries hold pack IDs from RewardPacksConfig as their text.
    /// </summary>
    private int _currentPackId = 0;
    private GUIContent[] _packIDs;

    private ComboBox _packIDCombox = new ComboBox();
    private GUIStyle _listStyle;

    #endregion

    #region Unity3D

    private void Awake () {
        _pageTitles = new GUIContent[] {
            new GUIContent("兑换码"),
            new GUIContent("通知")
        };

        _redeemTypeTitles = new GUIContent[] {
            new GUIContent("木鱼"),
            new GUIContent("礼包")
        };

        _messageTypeTitles = new GUIContent[] {
            new GUIContent("木鱼"),
            new GUIContent("礼包"),
            new GUIContent("文本消息")
        };

        _validationTypeTitles = new GUIContent[] {
            new GUIContent("1"),
            new GUIContent("7"),
            new GUIContent("14"),
            new GUIContent("30"),
            new GUIContent("180")
        };

        _scopeTitles = new GUIContent[] {
            new GUIContent("所有玩家"),
            new GUIContent("某个玩家")
        };

        // Style for the pack combo list: white text, a 2x2 texture behind hovered entries, and 4
        // pixels of padding on every side.
        _listStyle = new GUIStyle();
        _listStyle.normal.textColor = Color.white;
        _listStyle.onHover.background =
            _listStyle.hover.background = new Texture2D(2, 2);
        _listStyle.padding.left =
            _listStyle.padding.right =
                _listStyle.padding.top =
                _listStyle.padding.bottom = 4;

        // Pack IDs are copied in config order, so _currentPackId i maps to RewardPacks[i].ID.
        RewardPacksConfig tempRewardPack = RewardPacksConfig.Instance;
        _packIDs = new GUIContent[tempRewardPack.RewardPacks.Count];
        for (int i = 0; i < tempRewardPack.RewardPacks.Count; i++) {
            _packIDs[i] = new GUIContent(tempRewardPack.RewardPacks[i].ID);
        }
    }

    private void Start () {
        if (!PlayerPreservation.IsPlayerLoggedIn) {
            _loginWindow.Show(gameObject);
        }
        // Runs after Awake has filled _packIDs. With both type indices at 0, it fills the message
        // with the coin template and an empty count.
        UpdateMessageString();
    }

    private void OnGUI () {
        // Resetting GUI.changed before the page toggle means the check below reacts only to a page
        // switch, which rebuilds the message for the new page's selected type.
        GUI.changed = false;
        _currentPageIndex = ToggleList(new Rect(0, 0f, 200f, 50f), _currentPageIndex, _pageTitles);

        if (GUI.changed) {
            UpdateMessageString();
        }
        switch (_currentPageIndex) {
            case 0: {
                    DrawRedeemPage();
                    break;
                }
            case 1: {
                    DrawNotificationPage();
                    break;
                }
        }
    }

    #endregion

    #region Private UI Drawing

    /// <summary>
    /// Picks the template from the current page and that page's type index, and pack templates look
    /// up the selected pack's description. On the notification page, any type other than coin or
    /// pack sets a plain text. On the redeem page, an index other than 0 or 1 leaves the message as
    /// it is.
    /// </summary>
    private void UpdateMessageString () {
        switch (_currentPageIndex) {
            case 0: {
                    switch (_currentRedeemTypeIndex) {
                        case 0: {
                                _messageString = String.Format(MessageCoin, _rewardCount);
                                break;
                            }
                        case 1: {
                                _messageString = String.Format(
                                    MessagePack, RewardPacksConfig.Instance.GetPack(_packIDs[_currentPackId].text).GetDescripition());
                                break;
                            }
                    }
                    break;
                }
            case 1: {
                    switch (_currentMessageTypeIndex) {
                        case 0: {
                                _messageString = String.Format(MessageCoin, _rewardCount);
                                break;
                            }
                        case 1: {
                                _messageString = String.Format(
                                    MessagePack, RewardPacksConfig.Instance.GetPack(_packIDs[_currentPackId].text).GetDescripition());
                                break;
                            }
                        default: {
                                _messageString = "通知";
                                break;
                            }
                    }
                    break;
                }
        }
    }

    private void DrawRedeemType () {
        GUI.changed = false;
        GUI.Label(new Rect(50, 50, 200, 100), "兑换类型:");
        // The redeem and notification type rows share one position, since only one page is drawn
        // per pass.
        _currentRedeemTypeIndex = ToggleList(new Rect(150, 50, 150, 50), _currentRedeemTypeIndex, _redeemTypeTitles);

        if (GUI.changed) {
            UpdateMessageString();
        }
    }

    private void DrawMessageType () {
        GUI.changed = false;
        GUI.Label(new Rect(50, 50, 200, 100), "通知类型:");
        _currentMessageTypeIndex = ToggleList(new Rect(150, 50, 200, 50), _currentMessageTypeIndex, _messageTypeTitles);

        if (GUI.changed) {
            UpdateMessageString();
        }
    }

    private void DrawRewardCount () {
        GUI.changed = false;
        GUI.Label(new Rect(50, 100, 200, 100), "奖励个数:");
        // Takes up to 50 characters, and every keystroke rewrites the message with the coin
        // template and the new text.
        _rewardCount = GUI.TextField(new Rect(150, 100, 200, 25), _rewardCount, 50);

        if (GUI.changed) {
            _messageString = String.Format(MessageCoin, _rewardCount);
        }
    }

    private void DrawPackType () {
        GUI.changed = false;
        GUI.Label(new Rect(50, 100, 200, 100), "礼包ID:");
        // The index is read back from the combo box each pass, so _currentPackId follows the
        // combo's own selection and the label passed below shows that pack's ID.
        _currentPackId = _packIDCombox.GetSelectedItemIndex();
        _currentPackId = _packIDCombox.List(new Rect(150, 100, 200, 25), _packIDs[_currentPackId].text, _packIDs, _listStyle);

        if (GUI.changed) {
            _messageString = String.Format(
                MessagePack, RewardPacksConfig.Instance.GetPack(_packIDs[_currentPackId].text).GetDescripition());
        }
    }
    private void DrawDaysOfValidation () {
        GUI.Label(new Rect(50, 150, 200, 100), "有效期(天):");
        // The chosen title is parsed into a day count on submit, e.g. index 3 gives 30.
        _currentValidationIndex = ToggleList(new Rect(150, 150, 200, 50), _currentValidationIndex, _validationTypeTitles);
    }

    private void DrawQuantity () {
        GUI.Label(new Rect(50, 200, 200, 100), "兑换码数量:");
        _redeemCodeQuantity = GUI.TextField(new Rect(150, 200, 200, 25), _redeemCodeQuantity, 50);
    }

    private void DrawMessageString () {
        GUI.Label(new Rect(50, 250, 200, 100), "邮件内容:");
        // Capped at 1000 characters. Whatever is here when the confirmation is accepted becomes
        // the message that is sent.
        _messageString = GUI.TextArea(new Rect(150, 250, 300, 200), _messageString, 1000);
    }

    private void DrawScope () {
        GUI.Label(new Rect(50, 150, 200, 100), "范围:");
        _currentScopeIndex = ToggleList(new Rect(150, 150, 150, 50), _currentScopeIndex, _scopeTitles);
    }

    private void DrawRecipientString () {
        // Index 0 targets all players, so the recipient field appears only for the single-player
        // scope. It sits in the row the quantity field uses on the redeem page.
        if (_currentScopeIndex != 0) {
            GUI.Label(new Rect(50, 200, 200, 100), "收件人姓名:");
            _recipientName = GUI.TextArea(new Rect(150, 200, 300, 30), _recipientName, 50);
        }
    }

    private void DrawRedeemPage () {
        DrawRedeemType();

        if (_currentRedeemTypeIndex == 0) {
            DrawRewardCount();
        }
        else {
            DrawPackType();
        }
        DrawDaysOfValidation();
        DrawQuantity();
        // The text area is drawn after the type and reward controls, so a template they rebuild
        // shows in this same pass.
        DrawMessageString();

        if (GUI.Button(new Rect(50, 500, 200, 50), "创建兑换码")) {
            _button_OnClick();
        }
    }

    private void DrawNotificationPage () {

        DrawMessageType();
        DrawScope();
        DrawRecipientString();
        // Here the text area comes before the reward controls, so a change made below shows from
        // the next OnGUI pass. The text-only type draws neither control.
        DrawMessageString();

        if (_currentMessageTypeIndex == 0) {
            DrawRewardCount();
        }
        else if (_currentMessageTypeIndex == 1) {
            DrawPackType();
        }


        if (GUI.Button(new Rect(50, 500, 200, 50), "发送")) {
            _button_OnClick();
        }
    }
    #endregion

    #region Event Handlers

    private void _button_OnClick () {
        // Without a login, the login window is shown instead of the confirmation.
        if (PlayerPreservation.IsPlayerLoggedIn) {
            MonoSingleton<AlertManager>.Instance.AlertOkCancel(
                "是否确定?",
                "OK",
                "Cancel",
                () => {
                    // The page index is read when OK is pressed, not when the submit button was
                    // clicked.
                    switch (_currentPageIndex) {
                        case 0: {
                                CreateRedeemCode();
                                break;
                            }
                        case 1: {
                                SendNotification();
                                break;
                            }
                    }
                });
        }
        else {
            _loginWindow.Show(gameObject);
        }
    }

    private void CreateRedeemCode () {
        // A pack code carries one pack, so the count is forced to "1" to pass the check below. The
        // field keeps "1", and that value shows if the admin switches back to coins.
        _rewardCount = _rewardCount.Trim();
        if (_currentRedeemTypeIndex == 1) {
            _rewardCount = "1";
        }

        _redeemCodeQuantity = _redeemCodeQuantity.Trim();

        int rewardItemsCount = 0;
        // Both numbers must parse and be positive, e.g. " 12 " trims to 12 and passes. "0" or
        // "abc" raises the invalid-count alert and nothing is sent.
        if (int.TryParse(_rewardCount, out rewardItemsCount) && rewardItemsCount > 0) {
            int quantity = 0;
            if (int.TryParse(_redeemCodeQuantity, out quantity) && quantity > 0) {
                string messageDataString = string.Empty;
                RequestMessage messageData;
                if (_currentRedeemTypeIndex == 0) {
                    messageData = PackRequestData("Coin", rewardItemsCount, string.Empty);
                }
                else {
                    // A pack reward sends quantity 1, with the selected pack's ID as subdata.
                    messageData = PackRequestData(
                        "Pack", 1, RewardPacksConfig.Instance.GetPack(_packIDs[_currentPackId].text).ID);
                }
                messageDataString = messageData.StringifyData();

                // The day count comes from the selected validity title, e.g. "180" gives 180.
                int days = Int32.Parse(_validationTypeTitles[_currentValidationIndex].text);
                AdminStub.CreateRedeemCode(
                    PlayerPreservation.UserNetworkID,
                    quantity,
                    _messageString,
                    messageDataString,
                    days,
                    (res) => {
                        bool isSuccess = false;
                        // The reply counts as success only when it parses as the boolean true,
                        // e.g. "True" or "true". Any other reply is logged and shown as a failure.
                        if (System.Boolean.TryParse(res, out isSuccess) && isSuccess) {
                            MonoSingleton<AlertManager>.Instance.AlertOk("成功", "OK");
                        }
                        else {
                            Debug.Log(res);
                            MonoSingleton<AlertManager>.Instance.AlertOk("失败, 请检查你是否是admin", "OK");
                        }
                    }, AlertUtil.AlertNetworkError);
            }
            else {
                MonoSingleton<AlertManager>.Instance.AlertOk("Invalid 兑换码数量", "OK");
            }
        }
        else {
            MonoSingleton<AlertManager>.Instance.AlertOk("Invalid 奖励个数", "OK");
        }
    }

    /// <summary>
    /// Message type 2 is the plain text notification with no reward attached.
    /// </summary>
    private bool HasNoReward () {
        return _currentMessageTypeIndex == 2;
    }

    private void SendNotification () {
        _rewardCount = _rewardCount.Trim();
        if (_currentMessageTypeIndex == 1) {
            _rewardCount = "1";
        }

        int rewardItemsCount = 0;
        // For text-only notifications the short-circuit skips count parsing, and the payload stays
        // "none".
        if (HasNoReward() || (int.TryParse(_rewardCount, out rewardItemsCount) && rewardItemsCount > 0)) {
            string messageDataString = "none";
            RequestMessage messageData;
            if (_currentMessageTypeIndex == 0) {
                messageData = PackRequestData("Coin", rewardItemsCount, string.Empty);
                messageDataString = messageData.StringifyData();
            }
            else if (_currentMessageTypeIndex == 1) {
                messageData = PackRequestData(
                    "Pack", 1, RewardPacksConfig.Instance.GetPack(_packIDs[_currentPackId].text).ID);
                messageDataString = messageData.StringifyData();
            }

            // Scope 0 sends to everyone. Otherwise a recipient name is required, and an empty one
            // stops the request with an alert.
            if (_currentScopeIndex == 0) {
                AdminStub.SendNotificationToAll(
                    PlayerPreservation.UserNetworkID,
                    _messageString,
                    messageDataString,
                    OnSendNotificationFinished, AlertUtil.AlertNetworkError);
            }
            else if (string.IsNullOrEmpty(_recipientName)) {
                MonoSingleton<AlertManager>.Instance.AlertOk("Recipient name cannot be empty", "OK");
            }
            else {
                AdminStub.SendNotificationToUser(
                    PlayerPreservation.UserNetworkID,
                    _recipientName,
                    _messageString,
                    messageDataString,
                    OnSendNotificationFinished, AlertUtil.AlertNetworkError);
            }
        }
        else {
            MonoSingleton<AlertManager>.Instance.AlertOk("Invalid reward count", "OK");
        }
    }

    /// <summary>
    /// Shared result handler for both send paths. It reads the reply the same way as the
    /// redeem-code callback.
    /// </summary>
    private void OnSendNotificationFinished (string res) {
        bool isSuccess = false;
        if (System.Boolean.TryParse(res, out isSuccess) && isSuccess) {
            MonoSingleton<AlertManager>.Instance.AlertOk("Succeeded", "OK");
        }
        else {
            MonoSingleton<AlertManager>.Instance.AlertOk("失败，请检查你是否是admin，或者收件人输入是否正确", "OK");
        }
    }

    #endregion

    #region New Request

    /// <summary>
    /// typeStr must be a member name of RequestType ("Coin" or "Pack" here), because Enum.Parse
    /// throws ArgumentException for any other name.
    /// </summary>
    private RequestMessage PackRequestData (string typeStr, int quantity, string subdata) {
        RequestType type = (RequestType) Enum.Parse(typeof(RequestType), typeStr);
        return new RequestMessage(type, true) {
            Quantity = quantity,
            Subdata = subdata
        };
    }

    #endregion
}
