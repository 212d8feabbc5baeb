using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using StandInServer;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	/// <summary>
	/// The program hosted on this machine: the stand-in servers, the scenes (Scenes) from
	/// "SceneBooting" on, frames, and what a player does and sees: pressing a button, typing into
	/// an input, the dialogs on screen with their labels. Objects are named by their path from a
	/// scene root ("UI Root/BootingSceneUI/m_pcVersionLoginButton").
	/// </summary>
	public class GameHost : IDisposable
	{
		/// <summary>Game time of a frame; a frame also waits a little real time, for the servers' answers.</summary>
		public const float FrameSeconds = 1f / 30f;
		const int FrameMilliseconds = 15;

		static readonly Regex s_screenType = new Regex("(Dialog|Scene|SceneUI|PopUp|Popup|Window)$");
		static readonly Regex s_buttonMethod = new Regex("ButtonClick$|^OnClick(Button|Event)$", RegexOptions.IgnoreCase);

		public Servers Servers { get; private set; }

		/// <summary>
		/// A frame's time is the real time it took, at most 30 frames a second, as in Unity, so that what
		/// the client counts by time keeps pace with the servers' clock (the program's run); else each
		/// frame is FrameSeconds (the tests').
		/// </summary>
		public bool RealTime;
		readonly System.Diagnostics.Stopwatch m_clock = System.Diagnostics.Stopwatch.StartNew();
		TimeSpan m_frameStart;

		/// <summary>
		/// Starts the stand-in servers at the addresses of the Config file and loads "SceneBooting".
		/// fresh: the saved data of an earlier run (settings, downloaded bundles) goes first.
		/// </summary>
		public static GameHost Start(bool fresh)
		{
			if (fresh)
			{
				foreach (string folder in new[] { Application.persistentDataPath, Application.temporaryCachePath })
					Directory.Delete(folder, true);
			}
			// A start is a new run of the program in this process: the bundle manager keeps its first
			// core for the process's life, and an earlier run's core went with its objects.
			typeof(AssetBundleManager).GetField("m_core", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			GameHost host = new GameHost();
			host.Servers = Servers.Start(Resources.Load<TextAsset>("Config").text, Path.Combine(AppContext.BaseDirectory, "ServerData.json"));
			Scenes.Register();
			SceneManager.LoadScene("SceneBooting");
			return host;
		}

		public void Step(int frames)
		{
			for (int i = 0; i < frames && !StandInHost.QuitRequested; i++)
			{
				if (!RealTime)
				{
					StandInHost.Step(FrameSeconds);
					Thread.Sleep(FrameMilliseconds);
					continue;
				}
				while (m_clock.Elapsed - m_frameStart < TimeSpan.FromSeconds(FrameSeconds))
					Thread.Sleep(1);
				TimeSpan frameStart = m_frameStart;
				m_frameStart = m_clock.Elapsed;
				StandInHost.Step((float)(m_frameStart - frameStart).TotalSeconds);
			}
		}

		/// <summary>Runs frames until the condition holds (true) or the frames run out (false).</summary>
		public bool StepUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
					return true;
				Step(1);
			}
			return condition();
		}

		/// <summary>The active object at that path, or null; a part "name#n" is the n-th (from 0) active child of that name.</summary>
		public GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			foreach (Transform root in Roots())
			{
				Transform t = root.name == parts[0] ? root : null;
				for (int i = 1; t != null && i < parts.Length; i++)
					t = ActiveChild(t, parts[i]);
				if (t != null)
					return t.gameObject;
			}
			return null;
		}

		/// <summary>The active child of that name; "name#n" is the n-th (from 0) of the active children that share the name.</summary>
		static Transform ActiveChild(Transform parent, string name)
		{
			int hash = name.LastIndexOf('#');
			int skip = 0;
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out skip))
				name = name.Substring(0, hash);
			foreach (Transform child in parent)
			{
				if (child.name == name && child.gameObject.activeSelf && skip-- == 0)
					return child;
			}
			return null;
		}

		static List<Transform> Roots()
		{
			List<Transform> roots = new List<Transform>();
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				if (t.parent == null)
					roots.Add(t);
			}
			return roots;
		}

		/// <summary>
		/// Clicks the button (pressed and released first): its onClick delegates run. A button without any has its wiring in the
		/// prefab (not here); the click then goes where the project's prefabs send it: to the
		/// OnClick() of the scripts on the button, else to the nearest script above it with an
		/// OnButtonClick(GameObject) method (or OnClickButton, OnClickEvent).
		/// </summary>
		public string Press(string path)
		{
			string answer = null;
			Script(() => answer = Click(path));
			return answer;
		}

		/// <summary>
		/// Runs a script's handler as Unity's event dispatch does: an exception that it throws is
		/// logged with its stack to standard error, and the program goes on.
		/// </summary>
		static void Script(Action handler)
		{
			try
			{
				handler();
			}
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Debug.LogException(e);
			}
		}

		string Click(string path)
		{
			GameObject target = Find(path);
			UIButton button = target != null ? target.GetComponent<UIButton>() : null;
			if (button == null)
				return "no button at " + path;
			if (!button.isEnabled)
				return "the button is disabled";
			// A tap, as the UI camera sends it: the press and release, then the click.
			foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
			{
				MethodInfo onPress = script.GetType().GetMethod("OnPress", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(bool) }, null);
				if (onPress != null)
				{
					onPress.Invoke(script, new object[] { true });
					onPress.Invoke(script, new object[] { false });
				}
			}
			if (button.onClick.Count > 0)
			{
				button.OnClick();
				return null;
			}
			bool sent = false;
			foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
			{
				MethodInfo onClick = script is UIButton ? null : script.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
				if (onClick != null)
				{
					onClick.Invoke(script, null);
					// A toggle turning on is NGUI's own part of a tap: the prefab's wiring hears of the tap too; a button identifier only tells the tutorial of it.
					sent = sent || !(script is UIToggle || script is UIButtonIdentifier);
				}
			}
			if (sent || Send(target.transform, s_buttonMethod, new object[] { target }))
				return null;
			return "nothing listens to the button";
		}

		/// <summary>Types the text into the input and submits it (return); an input without submit delegates submits through the nearest script's parameterless method whose name holds Submit (or Summit).</summary>
		public string Type(string path, string text)
		{
			GameObject target = Find(path);
			UIInput input = target != null ? target.GetComponent<UIInput>() : null;
			if (input == null)
				return "no input at " + path;
			input.value = text;
			if (input.onSubmit.Count > 0)
				Script(input.Submit);
			else
				Script(() => Send(target.transform, new Regex("Submit|Summit"), new object[0]));
			return null;
		}

		/// <summary>Calls the first method matching the name and arguments on the project's scripts from t upwards.</summary>
		static bool Send(Transform t, Regex name, object[] args)
		{
			for (; t != null; t = t.parent)
			{
				foreach (MonoBehaviour script in t.GetComponents<MonoBehaviour>())
				{
					if (script.GetType().Assembly != typeof(BootingSceneUI).Assembly)
						continue;
					foreach (MethodInfo method in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						ParameterInfo[] parameters = method.GetParameters();
						if (name.IsMatch(method.Name) && parameters.Length == args.Length && (args.Length == 0 || parameters[0].ParameterType == typeof(GameObject)))
						{
							method.Invoke(script, args);
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// What is on screen: the scene, then each active dialog or screen (an object with a script
		/// named ...Dialog, ...Scene, ...PopUp, ...Window) with the texts of its active, visible labels and
		/// the paths of its buttons and inputs.
		/// </summary>
		public string Screen()
		{
			List<string> order = new List<string>();
			Dictionary<string, StringBuilder> screens = new Dictionary<string, StringBuilder>();
			foreach (Transform root in Roots())
				Describe(root, root.name, root.name, order, screens);
			StringBuilder text = new StringBuilder();
			text.AppendFormat("-- scene {0}, frame {1}\n", Application.loadedLevelName, Time.frameCount);
			foreach (string screen in order)
			{
				if (screens[screen].Length > 0)
					text.Append(screen).Append('\n').Append(screens[screen]);
			}
			return text.ToString();
		}

		static void Describe(Transform t, string path, string screen, List<string> order, Dictionary<string, StringBuilder> screens)
		{
			foreach (MonoBehaviour script in t.GetComponents<MonoBehaviour>())
			{
				if (script.GetType().Assembly == typeof(BootingSceneUI).Assembly && s_screenType.IsMatch(script.GetType().Name) && script.enabled)
				{
					screen = script.GetType().Name + "  (" + path + ")";
					break;
				}
			}
			if (!screens.ContainsKey(screen))
			{
				order.Add(screen);
				screens[screen] = new StringBuilder();
			}
			StringBuilder text = screens[screen];
			UILabel label = t.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text) && label.alpha > 0.01f)
				text.AppendFormat("  label  {0}: {1}\n", t.name, label.text.Replace("\n", " / "));
			UIInput input = t.GetComponent<UIInput>();
			if (input != null)
				text.AppendFormat("  input  {0} = \"{1}\"\n", path, input.value);
			UIButton button = t.GetComponent<UIButton>();
			if (button != null)
				text.AppendFormat("  button {0}{1}\n", path, button.isEnabled ? string.Empty : " (disabled)");
			// The n-th (from 0) of active children that share a name is "name#n", as Find reads it.
			Dictionary<string, int> named = new Dictionary<string, int>();
			foreach (Transform child in t)
			{
				if (!child.gameObject.activeSelf)
					continue;
				int n = named.GetValueOrDefault(child.name);
				named[child.name] = n + 1;
				Describe(child, path + "/" + child.name + (n > 0 ? "#" + n : string.Empty), screen, order, screens);
			}
		}

		public void Dispose()
		{
			Application.Quit();
			StandInHost.Reset();
			if (Servers != null)
				Servers.Dispose();
		}
	}
}
