/*
 * Holds a snapshot of one gamepad's sticks, buttons and triggers, and a singleton that keeps
 * current and previous snapshots for each named pad.
 */
using UnityEngine;

public class ControllerPacket {
	public float leftStickX;
	public float leftStickY;
	public float rightStickX;
	public float rightStickY;
	
	public bool leftAsDown;
	public bool rightAsDown;
	
	public bool butX;
	public bool butY;
	public bool butA;
	public bool butB;
	public bool up;
	public bool down;
	public bool left;
	public bool right;
	
	public bool leftTop;
	public float leftTrigger;
	
	public bool rightTop;
	public float rightTrigger;
	
	
	public bool pause;
	
	/// <summary>
	/// Every field is a value type, so the memberwise clone does not share state with the original.
	/// </summary>
	public ControllerPacket Copy()
	{
		return (ControllerPacket)this.MemberwiseClone();
	}
}

public class PadController : MonoSingleton<PadController> {
	
	
	private string[] mPadName;
	
	private ControllerPacket[] mPadData;
	private ControllerPacket[] mPadDataOld;
	
	private int mActivePadCount;
}
