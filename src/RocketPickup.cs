/*
 * Gives a rocket ride. A living player who touches it, or the player once the Absorbable base
 * finishes absorbing it, records a rocket action and starts riding, and the pickup hides. During
 * absorption it plays a launch sound and is pulled toward the player for half a second.
 */
using UnityEngine;
using System.Collections;

using Garlalor.WarriorMonk;

public class RocketPickup : Absorbable
{
    const float AbsorbDuration = 0.5f;
	
	Transform _transform;

    public override IEnumerator AbsorbCoroutine(Player player)
    {
        player.Audios.PlayVehicleLaunch();

        float startTime = Time.time;
        while (Time.time < startTime + AbsorbDuration)
        {
            // Each frame closes a Time.deltaTime*5 share of the gap while keeping its own z.
            Vector2 position = Vector2.Lerp(_transform.position, player.transform.position, Time.deltaTime * 5);
            _transform.position = new Vector3(position.x, position.y, _transform.position.z);

			yield return new WaitForEndOfFrame();
        }
    }

    protected override void FinishAbsorb(Player player)
    {
        ConsumeRocket(player);
    }

    void Awake()
    {
        _transform = transform;
    }
	
	void OnTriggerEnter(Collider other)
	{
		// While being absorbed, contact is ignored so FinishAbsorb consumes it instead.
		if (!IsBeingAbsorbed && other.collider.CompareTag(UnityLayers.PlayerTag))
		{
			Player player = other.collider.GetComponent<Player>();
			if (!player)
			{
				Debug.LogError("Couldn't find Player component from an object tagged with 'Player'");
				return;
			}

            // The death check sits only on this contact path; FinishAbsorb calls ConsumeRocket
            // directly.
            if (player.IsDead)
                return;

			ConsumeRocket(player);
		}
	}
	
	void ConsumeRocket(Player player)
	{
        player.Statistics.OnPlayerAction(PlayerActionType.Rocket);
		player.StartRideOnRocket();
		
		gameObject.SetActive(false);
	}
}
