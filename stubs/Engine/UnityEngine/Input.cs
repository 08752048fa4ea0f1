// Stand-in for UnityEngine.Input, Touch, TouchPhase, KeyCode and Screen. There is no device: the
// Player sets one frame's input with the Set*/Press*/Release*/AddTouch methods before the frame
// runs, and the per-frame part (button down/up, touches, keys) is cleared at EngineLoop.FrameEnd;
// the mouse position stays until changed. No axis is ever moved (no joystick or keyboard is played).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Ended,
	}

	public struct Touch
	{
		public int fingerId { get; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		private static readonly bool[] sDown = new bool[3];
		private static readonly bool[] sUp = new bool[3];
		private static readonly List<Touch> sTouches = new List<Touch>();
		private static readonly HashSet<KeyCode> sKeys = new HashSet<KeyCode>();

		static Input()
		{
			EngineLoop.FrameEnd += ClearFrame;
		}

		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches => sTouches.ToArray();
		public static int touchCount => sTouches.Count;
		public static Touch GetTouch(int index) => sTouches[index];
		public static bool GetMouseButtonDown(int button) => sDown[button];
		public static bool GetMouseButtonUp(int button) => sUp[button];
		public static bool GetKeyDown(KeyCode key) => sKeys.Contains(key);
		public static bool GetKey(KeyCode key) => sKeys.Contains(key);
		public static float GetAxis(string axisName) => 0f;

		// ---- driven by the Player (or a test) ----
		public static void SetMousePosition(Vector3 position) => mousePosition = position;

		public static void PressMouseButton(int button) => sDown[button] = true;

		public static void ReleaseMouseButton(int button) => sUp[button] = true;

		public static void AddTouch(Touch touch) => sTouches.Add(touch);

		// GetKeyDown and GetKey answer true for this frame.
		public static void PressKey(KeyCode key) => sKeys.Add(key);

		public static void ClearFrame()
		{
			for (int i = 0; i < 3; i++) { sDown[i] = false; sUp[i] = false; }
			sTouches.Clear();
			sKeys.Clear();
		}
	}

	public static class Screen
	{
		public static int width { get; } = 1080;
		public static int height { get; } = 1920;
	}
}
