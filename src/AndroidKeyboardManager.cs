using UnityEngine;

/// <summary>
/// On Android, the object that opens the soft keyboard (with AndroidKeyboard.AdditionalOptions)
/// for text fields; it lives across scenes. Other platforms type with their own keyboard and
/// need none.
/// </summary>
public class AndroidKeyboardManager : MonoBehaviour
{
	private static AndroidKeyboardManager s_instance;

	public static void Install()
	{
		if (s_instance != null || Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		GameObject gameObject = new GameObject("AndroidKeyboardManager");
		DontDestroyOnLoad(gameObject);
		s_instance = gameObject.AddComponent<AndroidKeyboardManager>();
	}
}
