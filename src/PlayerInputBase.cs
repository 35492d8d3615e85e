/*
 * Base for player input sources: an enable flag, action hooks for stomp, jump and glide, and a
 * jumping query.
 */
using System;
using UnityEngine;

public abstract class PlayerInputBase : MonoBehaviour
{
	public bool IsInputEnabled { get; set; }
	public Action OnStompInputTrigger;
	public Action OnJumpInputTrigger;
	public Action OnGlideStartInputTrigger;
	public Action OnGlideEndInputTrigger;

	public abstract bool IsJumping { get; }

	public virtual void Reset()
	{
	}
}
