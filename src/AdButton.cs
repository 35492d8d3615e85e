/*
 * Shows a pulsing ad button that hides itself for good once clicked, because a static flag keeps
 * it off on later enables. If no ad can be shown, a comic button appears in its place.
 */
using UnityEngine;

public class AdButton : MonoBehaviour
{
	[SerializeField]
	private tk2dSprite _beam;
	[SerializeField]
	private tk2dSprite _dot;
	[SerializeField]
	private tk2dUIItem _comicButton;

	private static bool _isAdAlreadyDisplayed = false;

	void OnEnable ()
	{		
		// Added on enable and removed on disable, so re-enabling never subscribes twice.
		GetComponent<tk2dUIItem>().OnClick += ShowPopupAd;

		if(_isAdAlreadyDisplayed)
		{
			// Deactivating here triggers OnDisable, which removes the handler just added.
			gameObject.SetActive(false);
		}
	}

	void OnDisable ()
	{
		GetComponent<tk2dUIItem>().OnClick -= ShowPopupAd;
	}

	void ShowPopupAd()
	{
		if(!AdUtil.TryPopupAd())
		{
			_comicButton.gameObject.SetActive(true);
		}

		gameObject.SetActive(false);
		_isAdAlreadyDisplayed = true;
	}

	void Update ()
	{
		float speed = 0.5f;
		// At speed 0.5, PingPong fades from opaque white to transparent over 2 seconds and back.
		_beam.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), Mathf.PingPong(Time.time * speed, 1f));
		_dot.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), Mathf.PingPong(Time.time * speed, 1f));
	}
}
