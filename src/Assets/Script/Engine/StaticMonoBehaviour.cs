using System;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// A MonoBehaviour that lives across scenes, for code outside any scene object that needs to
	/// run coroutines or hear that the application is paused or resumed.
	/// </summary>
	public class StaticMonoBehaviour : MonoBehaviour
	{
		private static StaticMonoBehaviour s_instance;

		/// <summary>Called with true when the application is paused, false when it resumes.</summary>
		public static event Action<bool> OnApplicationPauseEvent;

		public static StaticMonoBehaviour Instance
		{
			get
			{
				if (s_instance == null)
				{
					GameObject gameObject = new GameObject("StaticMonoBehaviour");
					DontDestroyOnLoad(gameObject);
					s_instance = gameObject.AddComponent<StaticMonoBehaviour>();
				}
				return s_instance;
			}
		}

		private void OnApplicationPause(bool pause)
		{
			if (OnApplicationPauseEvent != null)
			{
				OnApplicationPauseEvent(pause);
			}
		}
	}
}
