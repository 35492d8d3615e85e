/*
 * Shows health as two icon rows: gray icons mark the slots up to the maximum, and filled icons
 * mark current health.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HealthHud : MonoBehaviour
{
	[SerializeField]
	private List<GameObject> _healthIcons;

	[SerializeField]
	private List<GameObject> _healthGrayIcons;

	public void SetHealth(int health, int maxHealth)
	{
		if (maxHealth > _healthGrayIcons.Count)
		{
			Debug.LogError("HealthHud only supports maximumly [" + _healthGrayIcons.Count + "] icons.");
			maxHealth = _healthGrayIcons.Count;
		}

		// Example: with five gray icons, maxHealth 3 and health 4, gray icons 0 to 2 turn on,
		// health clamps to 3, filled icons 0 to 2 turn on and all others turn off; _healthIcons
		// needs at least that many entries.
		maxHealth = Mathf.Clamp(maxHealth, 0, _healthGrayIcons.Count);
		health = Mathf.Clamp(health, 0, maxHealth);

		for (int i = 0; i < maxHealth; i++)
		{
			_healthGrayIcons[i].SetActive(true);
		}

		for (int i = maxHealth; i < _healthGrayIcons.Count; i++)
		{
			_healthGrayIcons[i].SetActive(false);
		}

		for (int i = 0; i < health; i++)
		{
			_healthIcons[i].SetActive(true);
		}

		for (int i = health; i < _healthIcons.Count; i++)
		{
			_healthIcons[i].SetActive(false);
		}
	}
}
