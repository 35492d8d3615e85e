// Stand-in for 2D Toolkit's tk2dUIItem: a touchable UI item. There is no touch device, so Press/Release/Click (called by tests or a host) stand for the touch; like a touch they do nothing on a disabled or inactive item or while tk2dUIManager's input is off, and they raise the events and call the message target's methods.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";
	public string SendMessageOnClickMethodName = "";
	public string SendMessageOnReleaseMethodName = "";

	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;
	public event Action OnRelease;

	private bool _isPressed;

	private bool AcceptsInput
	{
		get { return enabled && gameObject.activeInHierarchy && tk2dUIManager.IsInputOn; }
	}

	public void Press()
	{
		if (_isPressed || !AcceptsInput)
		{
			return;
		}
		_isPressed = true;
		tk2dUIManager.Instance.PressedUIItem = this;
		Raise(OnDown, SendMessageOnDownMethodName);
	}

	public void Release()
	{
		if (!_isPressed)
		{
			return;
		}
		_isPressed = false;
		if (tk2dUIManager.Instance.PressedUIItem == this)
		{
			tk2dUIManager.Instance.PressedUIItem = null;
		}
		Raise(OnUp, SendMessageOnUpMethodName);
		if (AcceptsInput)
		{
			Raise(OnClick, SendMessageOnClickMethodName);
		}
		Raise(OnRelease, SendMessageOnReleaseMethodName);
	}

	public void Click()
	{
		Press();
		Release();
	}

	private void Raise(Action handler, string methodName)
	{
		if (handler != null)
		{
			handler();
		}
		if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
		{
			sendMessageTarget.SendMessage(methodName, this);
		}
	}

	void OnDisable()
	{
		_isPressed = false;
	}
}
