/*
 * Gift bag button that shows either the big or the small bag icon and name, spins a halo behind
 * them, and pulses both icons with looping tweens started in Awake.
 */
using UnityEngine;

public class GiftBagButton : MonoBehaviour
{
	[SerializeField]
	private Transform _halo;

	[SerializeField]
	private GameObject _bigBagName;

	[SerializeField]
	private GameObject _bigBagIcon;

	[SerializeField]
	private GameObject _smallBagIcon;

	[SerializeField]
	private GameObject _smallBagName;

	[SerializeField]
	private GameObject _purchaseImmediately;

	public tk2dUIItem UIItem
	{
		get{ return GetComponent<tk2dUIItem>(); }
	}

	/// <summary>
	/// Write-only: true shows the big icon and name and hides the small ones, false does the
	/// reverse.
	/// </summary>
	public bool IsBigBag
	{
		set
		{
			_bigBagIcon.SetActive(value);
			_bigBagName.SetActive(value);
			_smallBagIcon.SetActive(!value);
			_smallBagName.SetActive(!value);
		}
	}

	public void HideName()
	{
		_bigBagName.SetActive(false);
		_smallBagName.SetActive(false);
	}

	public void HideHalo()
	{
		_halo.gameObject.SetActive(false);
	}

	private void Awake()
	{
		// An iteration count of -1 makes each tween loop forever: the halo rotates to -180 degrees
		// on z every 1.2 s, and each icon scales to 0.8 and back in ping-pong.
		Go.to(_halo, 1.2f, new GoTweenConfig().rotation(new Vector3(0f, 0f, -180f)).setIterations(-1));
		Go.to(_smallBagIcon.transform, 1.2f, new GoTweenConfig().scale(0.8f).setIterations(-1, GoLoopType.PingPong));
		Go.to(_bigBagIcon.transform, 1.2f, new GoTweenConfig().scale(0.8f).setIterations(-1, GoLoopType.PingPong));
	}
}
