// Stand-in for EasyTouch: the gesture events and the scene's EasyTouch component. There is no touch device, so no gesture arrives by itself; tests raise one with the Raise... methods, which, like a real touch, do nothing while the component is disabled with SetEnabled(false).
using System;
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
	public enum SwipeType
	{
		None,
		Left,
		Right,
		Up,
		Down
	}

	public static EasyTouch instance { get; private set; }

	public static event Action<Gesture> On_TouchStart;
	public static event Action<Gesture> On_TouchUp;
	public static event Action<Gesture> On_LongTap;
	public static event Action<Gesture> On_SwipeStart;
	public static event Action<Gesture> On_Swipe;

	public bool enable = true;
	public float StationnaryTolerance = 25f;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public static void SetEnabled(bool enable)
	{
		if (instance != null)
		{
			instance.enable = enable;
		}
	}

	public static void RaiseTouchStart(Gesture gesture) { Raise(On_TouchStart, gesture); }
	public static void RaiseTouchUp(Gesture gesture) { Raise(On_TouchUp, gesture); }
	public static void RaiseLongTap(Gesture gesture) { Raise(On_LongTap, gesture); }
	public static void RaiseSwipeStart(Gesture gesture) { Raise(On_SwipeStart, gesture); }
	public static void RaiseSwipe(Gesture gesture) { Raise(On_Swipe, gesture); }

	private static void Raise(Action<Gesture> handler, Gesture gesture)
	{
		if (handler != null && (instance == null || instance.enable))
		{
			handler(gesture);
		}
	}
}

public class Gesture
{
	public Vector2 position;
	public float actionTime;
	public EasyTouch.SwipeType swipe;

	public bool IsInRect(Rect rect)
	{
		return rect.Contains(position);
	}
}
