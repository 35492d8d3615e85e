/*
 * Ends a finite level when a living player enters the trigger, then plays a firework sound and
 * spawns a short burst of fireworks near the player.
 */
using UnityEngine;
using System.Collections;

using Garlalor.WarriorMonk;

[RequireComponent(typeof(BoxCollider))]
public class FiniteLevelEnd : PlayerTriggerable
{
	[SerializeField] ParticleEmitter _fireworks1;
	[SerializeField] ParticleEmitter _fireworks2;
	
	[SerializeField] AudioClip _fireworkAudio;
	
	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (player.Model.IsDead)
			return;
		
		player.FinishFiniteLevel();
		
		StartCoroutine(EmitFireworks(player));
	}

	IEnumerator EmitFireworks(Player player)
	{
		AudioManager.Instance.PlayUIAudio(_fireworkAudio);	
		
		int c = 0;
		while (c < 5)
		{
			// Spawns five emitters 0.3 s apart, alternating prefabs with even counts using
			// _fireworks1. Each is offset 3–20 right, 2–15 up and 10 in z from the player's
			// position at that moment.
			Instantiate(c % 2 == 0 ? _fireworks1 : _fireworks2, player.transform.position + new Vector3(Random.Range( 3f, 20f),
			                                                                                 Random.Range( 2f, 15f),
			                                                                                 10), Quaternion.identity);
			yield return new WaitForSeconds(0.3f);
			++c;
		}
	}
}
