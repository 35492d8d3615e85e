/*
 * Camera setups: UI, and in-game with or without parallax.
 */
using System;
using UnityEngine;

[Flags]
public enum CameraMode
{
	UI,
	InGameParallax,
	InGameNoParallax,
}
