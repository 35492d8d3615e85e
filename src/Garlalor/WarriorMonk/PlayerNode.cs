/*
 * Creates an empty GameObject named PlayerViews under the player's transform and exposes it;
 * Enable and Disable do nothing.
 */
using UnityEngine;
using Garlalor.Utils;
using Garlalor.WarriorMonk;

namespace Garlalor.WarriorMonk {
	internal class PlayerNode : IView {
		public PlayerNode(Player player) {
			GameObject = new GameObject();
			GameObject.name = "PlayerViews";
			GameObject.transform.parent = player.transform;
			Transform = GameObject.transform;
		}

		public GameObject GameObject { get; private set; }
		public Transform Transform { get; private set; }

		public void Enable() { }
		public void Disable() { }
	}
}
