using System.Reflection;
using UnityEngine;

/// <summary>
/// A MonoBehaviour of which one object exists: Instance finds it, or makes it on a new game
/// object. A subclass may have a method AwakeSingleton, run once when that object wakes.
/// </summary>
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour, ISingletonMonoBehaviour where T : MonoBehaviour
{
	private static T s_instance;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<T>();
				if (s_instance == null)
				{
					s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return s_instance;
		}
	}

	public static bool DoesInstanceExist()
	{
		return s_instance != null || FindObjectOfType<T>() != null;
	}

	public bool isSingletonObject
	{
		get { return s_instance == this; }
	}

	protected virtual void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this as T;
		}
		if (s_instance == this)
		{
			MethodInfo awake = GetType().GetMethod("AwakeSingleton", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (awake != null)
			{
				awake.Invoke(this, null);
			}
		}
	}

	protected virtual void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}
}
