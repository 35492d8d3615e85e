/*
 * Shows the inbox button with an unread-message badge. While it is enabled, clicks open the inbox
 * window. Enabling it also schedules a list reload if the window last reloaded more than 60
 * seconds ago. Update polls the unread count every frame and hides the badge when the count is
 * zero.
 */
using System.Collections;
using UnityEngine;

public class InboxButton : MonoBehaviour {
  [SerializeField]
  private tk2dUIItem _button = null;
  [SerializeField]
  private GameObject _messageCountGroup = null;
  [SerializeField]
  private TextMesh _messageCount = null;
  [SerializeField]
  private InboxWindow _inboxWindow = null;
  [SerializeField]
  private tk2dUIItem _comicButton = null;

  void OnEnable() {
    _button.OnClick += OnClickInboxButton;
    // With LastReloadTime 100 and now 170, 110 > 100, so a reload is scheduled.
    if (Time.realtimeSinceStartup - 60f > _inboxWindow.LastReloadTime) {
      StartCoroutine(ReloadInboxNextFrame());
    }
  }

  void OnDisable() {
    _button.OnClick -= OnClickInboxButton;
  }

  private IEnumerator ReloadInboxNextFrame() {
    // Waits until the end of the frame. The reload is skipped if this object was deactivated in
    // the meantime.
    yield return new WaitForEndOfFrame();
    if (gameObject.activeSelf) {
      _inboxWindow.ReloadList();
    }
  }

  void Update() {
    int unreadMessageCount = _inboxWindow.UnreadMessageCount;
    if (unreadMessageCount > 0) {
      _messageCountGroup.SetActive(true);
      _messageCount.text = unreadMessageCount.ToString();
    } else {
      _messageCountGroup.SetActive(false);
    }
  }

  private void OnClickInboxButton() {
    _inboxWindow.Popup();
  }
}
