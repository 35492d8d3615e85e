/*
 * Shows the player's running time as minutes and seconds, refreshed once per second by a coroutine
 * started on enable; with no player set it shows zero.
 */
using UnityEngine;
using System.Collections;
using Garlalor.WarriorMonk;

public class TimerHud : MonoBehaviour 
{
	[SerializeField]
	private TextMesh _textMesh;
	private Player _player;
	public void SetPlayer(Player player)
	{
		_player = player;
	}

	void OnEnable()
	{
		StartCoroutine(UpdateTimer());
	}

	void OnDisable()
	{

	}

	private IEnumerator UpdateTimer()
	{
		while (true)
		{
			if (_player != null) {
				SetTimerText(_player.RunningTime);
			}else{
				SetTimerText(0);
			}
			yield return new WaitForSeconds(1f);
		}
	}

	private void SetTimerText(float time){
		// Example: 125.7 s gives "2 : 5"; seconds are not zero-padded.
		_textMesh.text = (Mathf.FloorToInt(time / 60f)).ToString () + " : " + (Mathf.FloorToInt(time % 60f)).ToString ();
	}
}
