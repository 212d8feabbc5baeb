using UnityEngine;

/// <summary>
/// The loading screen shown between scenes; it stays through the scene load until the new scene's
/// logic releases it.
/// </summary>
public class LoadingSceneScript : MonoBehaviour
{
	static LoadingSceneScript s_loadingUI;

	void Awake()
	{
		s_loadingUI = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Takes the loading screen away, if one is shown.
	/// </summary>
	public static void ReleaseLoadingUI()
	{
		if (s_loadingUI != null)
		{
			Destroy(s_loadingUI.gameObject);
			s_loadingUI = null;
		}
	}
}
