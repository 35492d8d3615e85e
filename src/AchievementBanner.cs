/*
 * Shows a banner that bounces from its collapsed to its expanded position in 0.3 seconds with a
 * sound. It either slides back after a given time or vanishes at once when OK is pressed. The OK
 * handler is wired once in Awake and calls whichever callback the latest Popup stored.
 */
using UnityEngine;
using System.Collections;
using System;

public class AchievementBanner : MonoBehaviour
{
	[SerializeField]
	private TextMesh _messageText;
	[SerializeField]
	private tk2dUIItem _okButton;

	[SerializeField]
	private Vector3 _expandLocalPosition;
	[SerializeField]
	private Vector3 _collapseLocalPosition;

	[SerializeField]
	private AudioClip _achievementAudio;

	private Action OnOkButtonClicked;

	private Coroutine _delayedPopoffRoutine;

	private void Awake()
	{
		_okButton.OnClick += () =>
		{
			Hide();

			if(OnOkButtonClicked != null)
			{
				OnOkButtonClicked();
			}
		};
	}

	public void Popup(string message, float displayTime, Action onOkButtonClicked)
	{
		_messageText.text = message;

		// Replaces any earlier callback, so only the latest Popup's callback runs on OK.
		OnOkButtonClicked = onOkButtonClicked;

		gameObject.SetActive(true);
		transform.localPosition = _collapseLocalPosition;

		Go.to(transform, 0.3f, new GoTweenConfig()
			.localPosition(_expandLocalPosition)
			.setEaseType(GoEaseType.BounceOut));

		if(_delayedPopoffRoutine != null)
		{
			StopCoroutine(_delayedPopoffRoutine);
			_delayedPopoffRoutine = null;
		}

		// A displayTime of zero or less keeps the banner up until OK. Otherwise the wait includes
		// the 0.3-second entry tween, so 2 seconds of display waits 2.3.
		if(displayTime > 0)
		{
			_delayedPopoffRoutine = StartCoroutine(DelayedPopoff(displayTime + 0.3f));
		}

		MonoSingleton<AudioManager>.Instance.PlayUIAudio(_achievementAudio);
	}

	public void Popoff()
	{
		Go.to(transform, 0.3f, new GoTweenConfig()
			.localPosition(_collapseLocalPosition)
			.setEaseType(GoEaseType.BounceIn)
			.onComplete(tween => 
			{
				gameObject.SetActive(false);
			}));
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	IEnumerator DelayedPopoff(float time)
	{
		yield return new WaitForSeconds(time);
		Popoff();
	}
}
