/*
 * One row of the inbox list, shown either as a plain text line or as a message entry with sender
 * name, wrapped message and an action button. Awake caches the sliced sprite on the same object as
 * the background. SetAsTextEntry makes that background transparent, while SetAsInboxEntry tints it
 * by read state. The button's click handler is attached only while the row is enabled and forwards
 * to the stored callback.
 */
using System;
using Garlalor.Utils;
using UnityEngine;

public class InboxEntryView : MonoBehaviour {
  [SerializeField]
  private TextMesh _name = null;
  [SerializeField]
  private TextMesh _message = null;
  [SerializeField]
  private TextMesh _time = null;
  [SerializeField]
  private tk2dUIItem _button = null;
  [SerializeField]
  private TextMesh _buttonCaption = null;
  [SerializeField]
  private Color _unreadColor = Color.clear;
  [SerializeField]
  private Color _readColor = Color.clear;

  private tk2dSlicedSprite _background;
  /// <summary>
  /// Set by SetAsInboxEntry. A null callback makes clicks do nothing.
  /// </summary>
  private Action OnButtonClick {
    get;
    set;
  }

  /// <summary>
  /// Changes the text only and leaves the visibility of each part as it is.
  /// </summary>
  public void SetTextEntryText(string text) {
    _message.text = text;
  }

  public void SetAsTextEntry(string text) {
    _name.gameObject.SetActive(false);
    _message.gameObject.SetActive(true);
    _time.gameObject.SetActive(false);
    _button.gameObject.SetActive(false);
    _message.text = text;
    // Only alpha is zeroed, so the background keeps its previous RGB. This depends on Awake having
    // cached _background.
    var color = _background.color;
    color.a = 0;
    _background.color = color;
  }

  public void SetAsInboxEntry(string name, string message, string time, bool unread, string buttonText, Action onClick) {
    _name.gameObject.SetActive(true);
    _message.gameObject.SetActive(true);
    // The time text is still filled below, but its object stays hidden.
    _time.gameObject.SetActive(false);
    _button.gameObject.SetActive(true);

    _name.text = name + ":";
    _message.SetTextWithWordWrap(message, 60f);
    _time.text = time;
    _background.color = unread ? _unreadColor : _readColor;

    _buttonCaption.text = buttonText;
    OnButtonClick = onClick;
  }

  private void Awake() {
    _background = GetComponent<tk2dSlicedSprite>();
  }

  private void OnEnable() {
    _button.OnClick += OnButtonClicked;
  }

  private void OnDisable() {
    _button.OnClick -= OnButtonClicked;
  }

  private void OnButtonClicked() {
    if (OnButtonClick != null) {
      OnButtonClick();
    }
  }
}
