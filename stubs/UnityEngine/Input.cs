// Stand-in for Unity's Screen and Input: a fixed 960x640 landscape screen, and no input device (no touch; the mouse and a key only as the host moves and presses them).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ScreenOrientation {
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4
	}

	public static class Screen {
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		internal static void Reset() { orientation = ScreenOrientation.LandscapeLeft; }
	}

	public enum TouchPhase {
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch {
		public TouchPhase phase { get; private set; }
		public Vector2 deltaPosition { get; private set; }
	}

	public enum KeyCode {
		Escape = 27,
		R = 114,
		Menu = 319
	}

	public static class Input {
		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount { get { return 0; } }
		public static Vector3 mousePosition { get { return _mousePosition; } }

		// there are no touches: any index is out of bounds, as in Unity
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

		public static bool GetMouseButtonDown(int button) { return button == 0 && _mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && _mouseUp; }
		public static bool GetKey(KeyCode key) { return _keysDown.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return _keysDown.Contains(key); }

		// keys the host presses for the next frame (Host.PressKey)
		internal static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

		// the mouse where the host put it; its left button pressed or released during the next frame (Host.Mouse)
		internal static Vector3 _mousePosition;
		internal static bool _mouseDown;
		internal static bool _mouseUp;

		internal static void Reset() {
			multiTouchEnabled = true;
			_keysDown.Clear();
			_mousePosition = Vector3.zero;
			_mouseDown = _mouseUp = false;
		}
	}
}
