// Stand-in for the Unity engine: the immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle,
// GUIStyleState, GUIUtility); nothing is drawn and no button is ever pressed.
namespace UnityEngine
{
	public static class GUI
	{
		static readonly GUISkin s_skin = new GUISkin();

		public static GUISkin skin
		{
			get { return s_skin; }
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}
	}

	public static class GUILayout
	{
		public static void Label(string text)
		{
		}

		public static bool Button(string text)
		{
			return false;
		}

		public static void BeginHorizontal()
		{
		}

		public static void EndHorizontal()
		{
		}
	}

	public sealed class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	public sealed class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			fontSize = other.fontSize;
			normal.textColor = other.normal.textColor;
		}
	}

	public sealed class GUIStyleState
	{
		public Color textColor;
	}

	public static class GUIUtility
	{
		/// <summary>The clipboard, kept in memory.</summary>
		public static string systemCopyBuffer = "";
	}
}
