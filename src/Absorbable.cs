/*
 * Base for objects pulled toward the player: Absorb raises IsBeingAbsorbed, runs the subclass's
 * AbsorbCoroutine to its end, clears the flag, then calls FinishAbsorb.
 */
using System.Collections;
using UnityEngine;

public abstract class Absorbable : MonoBehaviour
{
	public bool IsBeingAbsorbed { get; private set; }

	public IEnumerator Absorb(Player player)
	{
		IsBeingAbsorbed = true;
		yield return StartCoroutine(AbsorbCoroutine(player));
		IsBeingAbsorbed = false;
		FinishAbsorb(player);
	}

	public abstract IEnumerator AbsorbCoroutine(Player player);

	protected abstract void FinishAbsorb(Player player);

	void OnDisable()
	{
		IsBeingAbsorbed = false;
	}
}
