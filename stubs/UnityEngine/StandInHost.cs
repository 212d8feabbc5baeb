// Stand-in for the Unity engine: StandInHost, not Unity's own API, is how a host (tests, a console
// program) plays the player's part:
//   RegisterScene(sceneName, build)  build() creates the scene's objects when
//                                    SceneManager.LoadScene(sceneName) takes effect.
//   RegisterPrefab(name, fill)       fill(prefab) gives the blank prefab of that name what its
//                                    prefab file holds (a list's rows...), each time it is loaded.
//   Step(deltaTime)                  runs one frame: pending Awake/OnEnable and Start, FixedUpdate
//                                    (once), trigger messages, Update, coroutines and Invoke,
//                                    LateUpdate, the frame's Destroy calls,
//                                    a pending scene load, then advances Time by deltaTime.
//   Reset()                          destroys every object, forgets the scene and prefab builders,
//                                    input and the quit request, sets time back to zero (files stay).
//   QuitRequested                    true once Application.Quit was called.
//   PressKey(key)                    Input.GetKeyDown(key) is true during the next frame
//                                    (KeyCode.Mouse0 + n for Input.GetMouseButtonDown(n)).
//   SetAxis(name, value)             Input.GetAxis(name) gives value until it is set again.
//   SetTouches(touches)              Input.touchCount/GetTouch give these until set again.
using System;

namespace UnityEngine
{
	public static class StandInHost
	{
		public static void RegisterScene(string sceneName, Action build)
		{
			EngineLoop.s_sceneBuilders[sceneName] = build;
		}

		public static void RegisterPrefab(string name, Action<GameObject> fill)
		{
			Placeholders.s_fillers[name] = fill;
		}

		public static void Step(float deltaTime)
		{
			EngineLoop.Step(deltaTime);
		}

		public static void Reset()
		{
			Placeholders.s_fillers.Clear();
			EngineLoop.Reset();
		}

		public static bool QuitRequested
		{
			get { return EngineLoop.s_quitRequested; }
		}

		public static void PressKey(KeyCode key)
		{
			Input.s_keysDown.Add(key);
		}

		public static void SetAxis(string axisName, float value)
		{
			Input.s_axes[axisName] = value;
		}

		public static void SetTouches(params Touch[] touches)
		{
			Input.s_touches = touches;
		}
	}
}
