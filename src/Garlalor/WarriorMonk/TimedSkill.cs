/*
 * A skill that lasts a set time: Start makes it active for that many seconds of game time, so it
 * waits while the game is paused. It calls OnUpdate every frame while active and stops itself
 * when the time runs out; Stop calls OnStop once the skill is inactive.
 */
using System;
using UnityEngine;

namespace Garlalor.WarriorMonk {

public class TimedSkill {
	public Action OnStop;
	public Action OnUpdate;

	public bool IsActive { get; private set; }
	public float RemainingTime { get; private set; }
	public float Duration { get; private set; }

	public void Start(float seconds) {
		if (!IsActive) {
			AutoMonoSingleton<UnityRuntime>.Instance.OnUnityUpdate += Update;
		}
		IsActive = true;
		Duration = seconds;
		RemainingTime = seconds;
	}

	public void Stop() {
		if (IsActive) {
			IsActive = false;
			RemainingTime = 0f;
			AutoMonoSingleton<UnityRuntime>.Instance.OnUnityUpdate -= Update;
			if (OnStop != null) {
				OnStop();
			}
		}
	}

	void Update() {
		RemainingTime -= Time.deltaTime;
		if (RemainingTime <= 0f) {
			Stop();
		} else if (OnUpdate != null) {
			OnUpdate();
		}
	}
}

}
