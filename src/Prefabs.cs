/*
 * Loads the "Prefabs" asset from Resources once, through the static constructor, and exposes its
 * PrefabGroup list, the first two entries by position and the whole list as Group.
 */
using UnityEngine;
using System.Linq;
using Sunfall;

public static class Prefabs
{
	private static bool _isLoaded = false;

	static Prefabs()
	{
		Load ();
	}

	public static void Load ()
	{
		if (_isLoaded) {
			return;
		}

		var collection = (Resources.Load ("Prefabs", typeof(GameObject)) as GameObject).GetComponent<PrefabGroup> ();

		// The order of the asset's list decides these two; reordering it swaps them.
		PlayerCamera = collection.Prefabs [0];
		AbsorbArea = collection.Prefabs [1];

		Group = collection.Prefabs.ToArray ();
		
		_isLoaded = true;
	}

	public static GameObject PlayerCamera {
		get;
		private set;
	}

	public static GameObject AbsorbArea {
		get;
		private set;
	}
	
	public static GameObject[] Group {
		get;
		private set;
	}
}
