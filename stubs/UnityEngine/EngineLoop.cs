// Stand-in for the Unity engine: the player loop behind StandInHost (live objects, messages,
// activation, destruction, the frame, scene loading). Internal. A frame is one physics step:
// FixedUpdate is called once a Step (not as often as a fixed time step would need), followed by
// the trigger messages (PhysicsTriggers), before Update.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class EngineLoop
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static readonly Dictionary<string, Action> s_sceneBuilders = new Dictionary<string, Action>();

		/// <summary>While above zero, new GameObjects are assets (loaded, not in the scene: no messages).</summary>
		internal static int s_assetMode;
		/// <summary>While above zero, new components wait for their messages (Instantiate builds a tree first).</summary>
		internal static int s_suspend;
		internal static string s_pendingScene;
		internal static AsyncOperation s_pendingSceneOperation;
		internal static string s_activeScene = "";
		internal static bool s_quitRequested;

		internal static void Register(GameObject go)
		{
			if (!go.m_isAsset)
				s_objects.Add(go);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed)
					yield return go;
		}

		/// <summary>Components of that type on active live objects.</summary>
		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.m_components.ToArray())
					if (type.IsInstanceOfType(c) && !c.m_destroyed)
						yield return c;
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in LiveObjects())
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour && !c.m_destroyed)
						yield return (MonoBehaviour)c;
		}

		// ---- messages

		static MethodInfo FindMessage(Type type, string name, Type[] parameters)
		{
			Dictionary<string, MethodInfo> methods;
			if (!s_messages.TryGetValue(type, out methods))
				s_messages[type] = methods = new Dictionary<string, MethodInfo>();
			MethodInfo method;
			if (methods.TryGetValue(name, out method))
				return method;
			for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
			methods[name] = method;
			return method;
		}

		/// <summary>Calls the message method (any access level) if the script has one; a Start that is a coroutine is started.</summary>
		internal static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo method = FindMessage(mb.GetType(), message, Type.EmptyTypes);
			if (method == null)
				return;
			object result = Call(mb, method, null);
			if (result is IEnumerator && mb.m_gameObject.activeInHierarchy)
				mb.StartCoroutine((IEnumerator)result);
		}

		/// <summary>A trigger message: the method that takes the other collider, if the script has one.</summary>
		internal static void Send(MonoBehaviour mb, string message, Collider other)
		{
			MethodInfo method = FindMessage(mb.GetType(), message, new[] { typeof(Collider) });
			if (method != null)
				Call(mb, method, new object[] { other });
		}

		internal static object Call(object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		// ---- activation

		/// <summary>The objects of the subtree that are active in the hierarchy, parents first.</summary>
		internal static List<GameObject> ActiveNodes(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			if (root.activeInHierarchy)
				CollectActive(root.transform, list);
			return list;
		}

		static void CollectActive(Transform t, List<GameObject> list)
		{
			if (!t.m_gameObject.m_activeSelf)
				return;
			list.Add(t.m_gameObject);
			foreach (Transform child in t.m_children)
				CollectActive(child, list);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_activeSelf == value)
				return;
			List<GameObject> wasActive = ActiveNodes(go);
			go.m_activeSelf = value;
			HierarchyActiveChanged(go, wasActive);
		}

		/// <summary>Sends OnDisable to the objects that were active and are no more, Awake/OnEnable to the new ones.</summary>
		internal static void HierarchyActiveChanged(GameObject go, List<GameObject> wasActive)
		{
			if (!go.IsLive || s_suspend > 0)
				return;
			List<GameObject> nowActive = ActiveNodes(go);
			foreach (GameObject node in wasActive)
				if (!nowActive.Contains(node))
					Disable(node);
			foreach (GameObject node in nowActive)
				if (!wasActive.Contains(node))
					Enable(node);
		}

		static void Enable(GameObject node)
		{
			foreach (Component c in node.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					Wake(mb);
			}
		}

		/// <summary>Awake once, then OnEnable if enabled, for a script on an active live object.</summary>
		static void Wake(MonoBehaviour mb)
		{
			GameObject go = mb.m_gameObject;
			if (mb.m_destroyed || !go.IsLive || !go.activeInHierarchy)
				return;
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Send(mb, "Awake");
			}
			if (mb.m_enabled && !mb.m_enableCalled && !mb.m_destroyed && go.activeInHierarchy)
			{
				mb.m_enableCalled = true;
				Send(mb, "OnEnable");
			}
		}

		static void Disable(GameObject node)
		{
			foreach (Component c in node.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null)
					continue;
				if (mb.m_enableCalled)
				{
					mb.m_enableCalled = false;
					Send(mb, "OnDisable");
				}
				mb.StopAllCoroutines();
			}
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && s_suspend == 0)
				Wake(mb);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || s_suspend > 0 || (object)mb.m_gameObject == null)
				return;
			if (mb.m_enabled)
				Wake(mb);
			else if (mb.m_enableCalled)
			{
				mb.m_enableCalled = false;
				Send(mb, "OnDisable");
			}
		}

		/// <summary>Awake/OnEnable for a tree built while messages were held (Instantiate).</summary>
		internal static void WakeTree(GameObject root)
		{
			foreach (GameObject node in ActiveNodes(root))
				Enable(node);
		}

		// ---- destruction

		internal static void ScheduleDestroy(Object obj, float time)
		{
			s_destroys.Add(new KeyValuePair<Object, float>(obj, time));
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_destroyed)
				return;
			if (obj is GameObject)
				DestroyGameObject((GameObject)obj);
			else if (obj is Transform)
				Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component)
				DestroyComponent((Component)obj);
			else
				obj.m_destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> nodes = new List<GameObject>();
			CollectAll(go.transform, nodes);
			foreach (GameObject node in ActiveNodes(go))
				Disable(node);
			foreach (GameObject node in nodes)
				foreach (Component c in node.m_components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).m_awoken && !c.m_destroyed)
						Send((MonoBehaviour)c, "OnDestroy");
			Transform parent = go.transform.m_parent;
			if ((object)parent != null)
				parent.m_children.Remove(go.transform);
			go.transform.m_parent = null;
			foreach (GameObject node in nodes)
			{
				foreach (Component c in node.m_components)
					Forget(c);
				node.m_destroyed = true;
				s_objects.Remove(node);
			}
		}

		static void CollectAll(Transform t, List<GameObject> list)
		{
			list.Add(t.m_gameObject);
			foreach (Transform child in t.m_children)
				CollectAll(child, list);
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.m_enableCalled)
				{
					mb.m_enableCalled = false;
					Send(mb, "OnDisable");
				}
				if (mb.m_awoken)
					Send(mb, "OnDestroy");
			}
			if ((object)c.m_gameObject != null)
				c.m_gameObject.m_components.Remove(c);
			Forget(c);
		}

		static void Forget(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				mb.StopAllCoroutines();
				mb.m_invokes.Clear();
			}
			c.m_destroyed = true;
		}

		static void ProcessDestroys()
		{
			List<KeyValuePair<Object, float>> due = s_destroys.FindAll(d => d.Value <= Time.time);
			s_destroys.RemoveAll(d => d.Value <= Time.time);
			foreach (KeyValuePair<Object, float> d in due)
				DestroyNow(d.Key);
		}

		// ---- the frame

		internal static void Step(float deltaTime)
		{
			Time.s_unscaledDeltaTime = deltaTime;
			Time.s_deltaTime = deltaTime * Time.timeScale;

			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.m_awoken || (mb.m_enabled && !mb.m_enableCalled))
					Wake(mb);
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.m_started && mb.m_enabled && mb.m_awoken && mb.m_gameObject.activeInHierarchy && !mb.m_destroyed)
				{
					mb.m_started = true;
					Send(mb, "Start");
				}
			}
			// Only a started behaviour gets the passes below, and only the Start pass above starts
			// one, so a behaviour made later in the frame would be skipped anyway.
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>(Behaviours());
			SendToRunning(behaviours, "FixedUpdate");
			PhysicsTriggers.Step();
			SendToRunning(behaviours, "Update");
			foreach (MonoBehaviour mb in Behaviours())
			{
				foreach (Coroutine c in mb.m_coroutines.ToArray())
					if (c.IsReady())
						c.Advance();
				RunInvokes(mb);
			}
			SendToRunning(behaviours, "LateUpdate");

			ProcessDestroys();
			if (s_pendingScene != null)
				LoadPendingScene();

			Input.s_keysDown.Clear();
			Time.s_time += Time.s_deltaTime;
			Time.s_frameCount++;
		}

		/// <summary>The state is checked at call time, since an earlier call may destroy, disable or deactivate.</summary>
		static void SendToRunning(List<MonoBehaviour> behaviours, string message)
		{
			foreach (MonoBehaviour mb in behaviours)
				if (mb.m_started && mb.m_enabled && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
					Send(mb, message);
		}

		static void RunInvokes(MonoBehaviour mb)
		{
			foreach (MonoBehaviour.Invocation invocation in mb.m_invokes.ToArray())
			{
				if (mb.m_destroyed || invocation.time > Time.time || !mb.m_invokes.Remove(invocation))
					continue;
				MethodInfo method = mb.FindMethod(invocation.method);
				if (method != null)
					Call(mb, method, null);
			}
		}

		internal static void Quit()
		{
			s_quitRequested = true;
			foreach (MonoBehaviour mb in Behaviours())
				Send(mb, "OnApplicationQuit");
		}

		// ---- scenes

		static void LoadPendingScene()
		{
			string scene = s_pendingScene;
			AsyncOperation operation = s_pendingSceneOperation;
			s_pendingScene = null;
			s_pendingSceneOperation = null;
			foreach (GameObject go in LiveObjects())
				if ((object)go.transform.m_parent == null && !go.m_keepOnLoad && !go.m_destroyed)
					DestroyGameObject(go);
			s_activeScene = scene;
			Action build;
			if (s_sceneBuilders.TryGetValue(scene, out build))
				build();
			else
				Debug.LogWarning("Scene '" + scene + "' has no builder registered with StandInHost.RegisterScene.");
			if (operation != null)
				operation.Finish();
		}

		/// <summary>Destroys every object and forgets the scene builders and pending work.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in LiveObjects())
				if ((object)go.transform.m_parent == null && !go.m_destroyed)
					DestroyGameObject(go);
			s_objects.Clear();
			PhysicsTriggers.Reset();
			s_destroys.Clear();
			s_sceneBuilders.Clear();
			s_pendingScene = null;
			s_pendingSceneOperation = null;
			s_activeScene = "";
			s_quitRequested = false;
			s_assetMode = 0;
			s_suspend = 0;
			Time.s_time = 0f;
			Time.s_deltaTime = 0f;
			Time.s_unscaledDeltaTime = 0f;
			Time.s_frameCount = 0;
			Time.timeScale = 1f;
			Input.s_keysDown.Clear();
			Input.s_axes.Clear();
			Input.s_touches = new Touch[0];
		}
	}
}
