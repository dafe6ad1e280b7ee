// Stand-in for the Unity engine's input: it answers from the state that the host program sets
// for each frame (keys held, axes, mouse), with down and up edges taken between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		private static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_Prev = new HashSet<KeyCode>();
		private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		private static bool s_Mouse;
		private static bool s_MousePrev;

		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];

		/// <summary>
		/// Called by the host once a frame, before the game's Update: the keys held and the mouse
		/// button from now on; what changed since the last call becomes this frame's down and up edges.
		/// </summary>
		public static void SetFrame(IEnumerable<KeyCode> held, bool mouseButton)
		{
			s_Prev = s_Held;
			s_Held = new HashSet<KeyCode>(held);
			s_MousePrev = s_Mouse;
			s_Mouse = mouseButton;
		}

		/// <summary>Sets an axis's value (for the host); unset axes read 0.</summary>
		public static void SetAxis(string axisName, float value)
		{
			s_Axes[axisName] = value;
		}

		public static float GetAxis(string axisName)
		{
			float v;
			return s_Axes.TryGetValue(axisName, out v) ? v : 0.0f;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_Held.Contains(key) && !s_Prev.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !s_Held.Contains(key) && s_Prev.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_Mouse && !s_MousePrev;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !s_Mouse && s_MousePrev;
		}
	}
}
