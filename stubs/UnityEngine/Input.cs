// Stand-in for the Unity engine: Input, read by the scripts and set by the host through
// StandInHost.PressKey, SetAxis and SetTouches (a pressed key is down for one frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		internal static Touch[] s_touches = new Touch[0];

		public static bool GetKeyDown(KeyCode key)
		{
			return s_keysDown.Contains(key);
		}

		/// <summary>Button n: KeyCode.Mouse0 + n pressed this frame.</summary>
		public static bool GetMouseButtonDown(int button)
		{
			return s_keysDown.Contains(KeyCode.Mouse0 + button);
		}

		public static float GetAxis(string axisName)
		{
			float value;
			return s_axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static int touchCount
		{
			get { return s_touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return s_touches[index];
		}
	}
}
