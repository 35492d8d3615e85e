/*
 * Disables the object's renderer, if any, at awake so it is seen only outside play mode.
 */
using UnityEngine;

using Garlalor.WarriorMonk;

public class NoRuntimeRenderer : MonoBehaviour
{
	void Awake()
	{
		if (renderer != null)
		{
			renderer.enabled = false;
		}
	}
}
