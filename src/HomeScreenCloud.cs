/*
 * Drifts a cloud right at _speed per second, wrapping from past x 33 back to -33.
 */
using Garlalor.Utils;
using UnityEngine;

public class HomeScreenCloud : MonoBehaviour {
	[SerializeField] private float _speed = 0.1f;
	
	void Update() {
		transform.localPosition += Vector3.right * Time.deltaTime * _speed;
		if (transform.localPosition.x > 33) {
			transform.SetLocalPositionX(-33);
		}
	}
}
