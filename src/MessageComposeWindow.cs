/*
 * A message window that takes the place of another screen, like LoginWindow. The recipient and a
 * given message are shown on TextMeshes. The body is typed into an IMGUI text field that OnGUI
 * draws every GUI event, limited to 25 characters. Send posts the sender's network ID, the
 * recipient text and the typed body through RequestStub. Success hides the window and restores the
 * previous screen.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class MessageComposeWindow : MonoBehaviour
{

	[SerializeField]
	private tk2dUIItem _sendButton;

	[SerializeField]
	private tk2dUIItem _closeButton;

	[SerializeField]
	private TextMesh _messageTo;

	[SerializeField]
	private TextMesh _message;

	private GameObject _lastShownUI;

	/// <summary>
	/// These field initializers read the screen size when the component instance is created, so
	/// later resolution changes are not reflected.
	/// </summary>
	private float _width = 0.44f * Screen.width;
	private float _height = 0.28f * Screen.height;
	private float _yOffset = 0.035f * Screen.height;
	private string _messageString = string.Empty;

	public void Show(GameObject lastShownUI, string userToSend, string message)
	{
		_messageTo.text = userToSend;
		_message.text = message;
		_lastShownUI = lastShownUI;
		lastShownUI.SetActive(false);
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		if (_lastShownUI != null)
		{
			_lastShownUI.SetActive(true);
		}
	}

	void Start ()
	{
		_sendButton.OnClick += SendMessage;
		_closeButton.OnClick += Hide;
	}

	void OnDestroy()
	{
		_sendButton.OnClick -= SendMessage;
		_closeButton.OnClick -= Hide;
	}

	private void SendMessage()
	{
		// Sends the typed _messageString, not the _message text that Show displays.
		RequestStub.SendMessage(PlayerPreservation.UserNetworkID, _messageTo.text, _messageString, OnSendMessageSucceeded, OnSendMessageFailed);
	}

	private void OnSendMessageSucceeded(string result)
	{
		Hide();
	}

	private void OnSendMessageFailed(string error)
	{
	}

	private void OnGUI()
	{
		// The field is centred on screen and shifted down by _yOffset. Example: 1000×800 screen
		// gives a 440×224 rect at x 280, y 316.
		_messageString = GUI.TextField(new Rect(Screen.width / 2 - _width / 2, Screen.height / 2  - _height / 2 + _yOffset, _width, _height), _messageString, 25);
	}


}
