// Stand-in for the Unity engine: Application; the player is a desktop one, its data folders are
// under ./UnityData in the working directory.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static readonly string s_root = Path.Combine(Directory.GetCurrentDirectory(), "UnityData");

		/// <summary>Kept only: the host decides the frame rate.</summary>
		public static int targetFrameRate = -1;

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.WindowsPlayer; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		/// <summary>./UnityData/persistent, made on first use.</summary>
		public static string persistentDataPath
		{
			get { return Folder("persistent"); }
		}

		/// <summary>./UnityData/cache, made on first use.</summary>
		public static string temporaryCachePath
		{
			get { return Folder("cache"); }
		}

		static string Folder(string name)
		{
			string path = Path.Combine(s_root, name);
			Directory.CreateDirectory(path);
			return path;
		}

		public static string loadedLevelName
		{
			get { return EngineLoop.s_activeScene; }
		}

		public static void LoadLevel(string name)
		{
			SceneManagement.SceneManager.LoadScene(name);
		}

		/// <summary>There is no browser: the address goes to the log.</summary>
		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		/// <summary>Sends OnApplicationQuit to every script and raises StandInHost.QuitRequested.</summary>
		public static void Quit()
		{
			EngineLoop.Quit();
		}
	}
}
