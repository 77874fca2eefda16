// Stand-in for Unity's Input: what the host gives for a frame (mouse position and buttons, keys,
// touches) is seen in that frame only. Not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None, Escape, Space, Return, Backspace, Menu, Mouse0, Mouse1, UpArrow, DownArrow, LeftArrow, RightArrow }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		static Vector3 nextMouse, mouse;
		static HashSet<int> nextDown = new HashSet<int>(), down = new HashSet<int>();
		static HashSet<int> nextHeld = new HashSet<int>(), held = new HashSet<int>();
		static HashSet<int> nextUp = new HashSet<int>(), up = new HashSet<int>();
		static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		static List<Touch> nextTouches = new List<Touch>(), currentTouches = new List<Touch>();

		// The host's side: input for the next frame.

		public static void SetMousePosition(Vector3 position) { nextMouse = position; }

		/// <summary>
		/// The button goes down at the mouse position in the next frame.
		/// </summary>
		public static void PressMouse(int button, Vector3 position)
		{
			nextMouse = position;
			nextDown.Add(button);
			nextHeld.Add(button);
		}

		public static void HoldMouse(int button) { nextHeld.Add(button); }
		public static void ReleaseMouse(int button) { nextUp.Add(button); }
		public static void PressKey(KeyCode key) { nextKeys.Add(key); }
		public static void AddTouch(Touch touch) { nextTouches.Add(touch); }

		internal static void BeginFrame()
		{
			mouse = nextMouse;
			Swap(ref down, ref nextDown);
			Swap(ref held, ref nextHeld);
			Swap(ref up, ref nextUp);
			HashSet<KeyCode> k = keys; keys = nextKeys; nextKeys = k;
			List<Touch> t = currentTouches; currentTouches = nextTouches; nextTouches = t;
		}

		static void Swap(ref HashSet<int> a, ref HashSet<int> b) { HashSet<int> x = a; a = b; b = x; }

		internal static void EndFrame()
		{
			down.Clear(); held.Clear(); up.Clear(); keys.Clear(); currentTouches.Clear();
		}

		internal static void Clear()
		{
			EndFrame();
			nextDown.Clear(); nextHeld.Clear(); nextUp.Clear(); nextKeys.Clear(); nextTouches.Clear();
			nextMouse = mouse = Vector3.zero;
		}

		// The scripts' side.

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButtonDown(int button) { return down.Contains(button); }
		public static bool GetMouseButton(int button) { return held.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(button); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// Keys given by PressKey last one frame only, so GetKey matches GetKeyDown here. Unity's
		/// GetKey stays true for as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// Always false in this stub, unlike Unity, which reports the frame in which a key is
		/// released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static Touch[] touches { get { return currentTouches.ToArray(); } }
		public static int touchCount { get { return currentTouches.Count; } }
		public static Touch GetTouch(int index) { return currentTouches[index]; }
		/// <summary>
		/// Always 0 in this stub, whereas Unity returns the named axis's current value.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }
	}
}
