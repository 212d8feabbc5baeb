using System;
using UnityEngine;

/// <summary>
/// Lets a dialog listen to game events on its object (the inventory changing), added on demand.
/// Nothing raises OnInventoryChanged: listeners subscribe but are never called.
/// </summary>
public class UIEventListenerProxy : MonoBehaviour
{
	public event Action OnInventoryChanged;

	/// <summary>
	/// The proxy of that object, added if it has none.
	/// </summary>
	public static UIEventListenerProxy Get(GameObject go)
	{
		UIEventListenerProxy proxy = go.GetComponent<UIEventListenerProxy>();
		if (proxy == null)
		{
			proxy = go.AddComponent<UIEventListenerProxy>();
		}
		return proxy;
	}
}
