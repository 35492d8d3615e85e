/*
 * Holds the in-game sound clips and passes them to the shared AudioManager: the background track
 * as music with an optional start offset, and the countdown, go, success and fail cues as UI
 * sounds, each with the same 1f argument.
 */
using UnityEngine;

public class InGameAudios : MonoBehaviour {
	[SerializeField] private AudioClip _countdown;
	[SerializeField] private AudioClip _go;
	[SerializeField] private AudioClip _gameSucceed;
	[SerializeField] private AudioClip _gameFail;
	[SerializeField] private AudioClip _ingameBgm;

	public void PlayBgm(float startingTime = 0) {
		MonoSingleton<AudioManager>.Instance.PlayBgm(_ingameBgm, startingTime);
	}
	
	public void PlayCountdown() {
		MonoSingleton<AudioManager>.Instance.PlayUIAudio(_countdown, 1f);
	}

	public void PlayGo() {
		MonoSingleton<AudioManager>.Instance.PlayUIAudio(_go, 1f);
	}
	
	public void PlaySuccess() {
		MonoSingleton<AudioManager>.Instance.PlayUIAudio(_gameSucceed, 1f);
	}

	public void PlayFail() {
		MonoSingleton<AudioManager>.Instance.PlayUIAudio(_gameFail, 1f);
	}
}
