/*
 * A row for one mission. SetMission shows a check icon if the mission is completed, otherwise a
 * skip button, plus the wrapped description. A skip click invokes SkipMission, which Awake sets to
 * an empty action. SetChecked plays a sound, swaps the skip button for the check, and bounces the
 * check from 9× down to normal size over 0.5 s before calling an optional callback.
 */
using Garlalor.WarriorMonk;
using UnityEngine;
using System;

public class MissionEntryView : MonoBehaviour {

	[SerializeField]
	private TextMesh _missionDetail;

	[SerializeField]
	private tk2dSprite _checkIcon;

	[SerializeField]
	private tk2dUIItem _skipButton;

	[SerializeField]
	private AudioClip _achievementAudio;

	public Action SkipMission { get; set; }

	public tk2dUIItem SkipButton
	{
		get { return _skipButton; }
	}

	public tk2dSprite CheckIcon
	{
		get { return _checkIcon; }
	}

	void Awake()
	{
		// Starts as a no-op, so a skip click does nothing until a handler is assigned.
		SkipMission = ()=>{};
	}

	void OnEnable()
	{
		_skipButton.OnClick += OnSkipButtonClicked;
	}

	void OnDisable()
	{
		_skipButton.OnClick -= OnSkipButtonClicked;
	}

	private void OnSkipButtonClicked()
	{
		if (SkipMission != null)
		{
			SkipMission();
		}
	}

	public void SetMission(MissionConfig config)
	{
		_checkIcon.gameObject.SetActive(config.IsCompleted);
		_skipButton.gameObject.SetActive(!config.IsCompleted);
		// Wraps the description at 32.
		_missionDetail.SetTextWithWordWrap(config.GetDescription(), 32);
	}

	public void SetChecked(Action onCheckAnimComplete = null)
	{
		MonoSingleton<AudioManager>.Instance.PlayUIAudio(_achievementAudio);
		_checkIcon.gameObject.SetActive(true);
		_skipButton.gameObject.SetActive(false);
		StartCheckAnim(onCheckAnimComplete);
	}

	private void StartCheckAnim(Action oncomplete)
	{
		// The check starts at nine times its size and shrinks back to 1 with a bounce.
		_checkIcon.transform.localScale = Vector3.one * 9;
		Go.to(_checkIcon.transform, 0.5f, new GoTweenConfig().scale(Vector3.one, false).setEaseType(GoEaseType.BounceOut).onComplete((AbstractGoTween tween) =>
		{
			if (oncomplete != null) oncomplete();
		}));
	}
}
