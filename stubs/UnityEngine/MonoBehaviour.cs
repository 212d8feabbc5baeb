// Stand-in for the Unity engine: MonoBehaviour, a script component; its messages (Awake, Start,
// Update...) are found by reflection and sent by EngineLoop; it runs coroutines and delayed calls.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Starting a coroutine, by enumerator or by a method name that FindMethod finds on a subclass
	/// with at most one parameter, records it in m_coroutines and advances it at once to its first
	/// yield; Invoke only stores the name with Time.time plus the delay in m_invokes.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_enableCalled;
		internal bool m_started;
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
		internal readonly List<Invocation> m_invokes = new List<Invocation>();

		internal class Invocation
		{
			public string method;
			public float time;
		}

		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		/// <summary>Starts the coroutine method of that name (any access level) with an optional argument.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = FindMethod(methodName);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			return StartCoroutine((IEnumerator)method.Invoke(this, args), methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if ((object)m_gameObject == null || !m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine, methodName);
			m_coroutines.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.Stop();
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in m_coroutines.ToArray())
				if (c.m_methodName == methodName)
					c.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_coroutines.ToArray())
				c.Stop();
		}

		/// <summary>Calls the method of that name (any access level) after time seconds.</summary>
		public void Invoke(string methodName, float time)
		{
			Invocation invocation = new Invocation();
			invocation.method = methodName;
			invocation.time = Time.time + time;
			m_invokes.Add(invocation);
		}

		public void CancelInvoke()
		{
			m_invokes.Clear();
		}

		internal MethodInfo FindMethod(string methodName)
		{
			for (System.Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == methodName && m.GetParameters().Length <= 1)
						return m;
			}
			return null;
		}
	}
}
