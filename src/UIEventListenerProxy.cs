using System;
using UnityEngine;

/// <summary>
/// Lets a dialog listen to game events on its object (the inventory changing), added on demand.
/// While enabled it hears the inventory manager's refreshes.
/// </summary>
public class UIEventListenerProxy : MonoBehaviour
{
	public event Action OnInventoryChanged;

	void OnEnable()
	{
		Assets.Script.Engine.Engine.Instance.InventoryManager.OnRefreshInventory += InventoryChanged;
	}

	void OnDisable()
	{
		Assets.Script.Engine.Engine.Instance.InventoryManager.OnRefreshInventory -= InventoryChanged;
	}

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

	/// <summary>
	/// Tells the listeners that the inventory changed.
	/// </summary>
	public void InventoryChanged()
	{
		if (OnInventoryChanged != null)
		{
			OnInventoryChanged();
		}
	}
}
