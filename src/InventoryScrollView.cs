using System;
using System.Collections.Generic;
using UnityEngine;
using ServerLibrary.Packets;

/// <summary>
/// A grid of InventoryRenderers in a scroll view, filled with equipment or stack items; a click on
/// a renderer is passed on through the two events.
/// </summary>
public class InventoryScrollView : MonoBehaviour
{
	public InventoryRenderer m_rendererPrefab;
	public UIGrid m_grid;
	public UIScrollView m_scrollView;

	public event Action<ItemID> OnInventoryItemClick;
	public event Action<StackItemTableID> OnInventoryStackItemClick;

	private readonly List<InventoryRenderer> m_renderers = new List<InventoryRenderer>();

	/// <summary>Shows the items; unless lockPosition the view scrolls back to the top.</summary>
	public void setInventoryData(List<InventoryItem> items, bool lockPosition)
	{
		setInventoryData(items, new List<StackInventoryItem>(), lockPosition);
	}

	public void setInventoryData(List<StackInventoryItem> items, bool lockPosition)
	{
		setInventoryData(new List<InventoryItem>(), items, lockPosition);
	}

	/// <summary>Shows the items, then the stack items after them.</summary>
	public void setInventoryData(List<InventoryItem> items, List<StackInventoryItem> stackItems, bool lockPosition)
	{
		PrepareRenderers(items.Count + stackItems.Count);
		for (int i = 0; i < items.Count; i++)
			m_renderers[i].setData(items[i], OnItemClick);
		for (int i = 0; i < stackItems.Count; i++)
			m_renderers[items.Count + i].setData(stackItems[i], OnStackItemClick);
		Reposition(lockPosition);
	}

	private void PrepareRenderers(int count)
	{
		Transform parent = m_grid != null ? m_grid.transform : transform;
		while (m_renderers.Count < count)
		{
			InventoryRenderer renderer = NGUITools.AddChild(parent.gameObject, m_rendererPrefab.gameObject).GetComponent<InventoryRenderer>();
			m_renderers.Add(renderer);
		}
		for (int i = 0; i < m_renderers.Count; i++)
		{
			m_renderers[i].gameObject.SetActive(i < count);
			if (i < count)
				m_renderers[i].Emptify();
		}
	}

	private void Reposition(bool lockPosition)
	{
		if (m_grid != null)
			m_grid.Reposition();
		if (!lockPosition && m_scrollView != null)
			m_scrollView.ResetPosition();
	}

	private void OnItemClick(ItemID id)
	{
		if (OnInventoryItemClick != null)
			OnInventoryItemClick(id);
	}

	private void OnStackItemClick(StackItemTableID id)
	{
		if (OnInventoryStackItemClick != null)
			OnInventoryStackItemClick(id);
	}
}
