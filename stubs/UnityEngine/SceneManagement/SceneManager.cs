// Stand-in for the Unity engine: SceneManager; a scene is built by the builder that the host
// registered for its name (StandInHost.RegisterScene). The load takes effect at the end of the
// frame: every object that DontDestroyOnLoad did not keep is destroyed, then the builder runs.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			EngineLoop.s_pendingScene = sceneName;
			EngineLoop.s_pendingSceneOperation = null;
		}

		/// <summary>Done at the end of the frame.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation operation = new AsyncOperation();
			operation.m_progress = 0.9f;
			EngineLoop.s_pendingScene = sceneName;
			EngineLoop.s_pendingSceneOperation = operation;
			return operation;
		}
	}
}
