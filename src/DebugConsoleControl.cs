/*
 * Shows or hides the debug console.
 */
using UnityEngine;

public class DebugConsoleControl : MonoBehaviour {

	public void SwitchDebug() {
		MonoSingleton<Preload>.Instance.IsDebugOn = !MonoSingleton<Preload>.Instance.IsDebugOn;
	}
}
