// Stand-in for Thinkscroller's Parallax: the scene's parallax controller, on its camera; nothing is drawn and no layers are set up here, so scrolling and resetting the layers move nothing.
using UnityEngine;

namespace ThinksquirrelSoftware.Thinkscroller
{
	[RequireComponent(typeof(Camera))]
	public class Parallax : MonoBehaviour
	{
		public static Parallax instance { get; private set; }

		void Awake()
		{
			instance = this;
		}

		public static void Scroll(Vector2 amount) { }

		public static void ResetAllObjectLayers() { }
	}
}
