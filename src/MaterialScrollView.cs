using System;
using System.Collections.Generic;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// A scrolling grid of the player's material stacks, one MaterialItemRenderer a stack; the forge
/// dialogs that pick materials build on it.
/// </summary>
public class MaterialScrollView : MonoBehaviour
{
	[SerializeField]
	protected UIGrid _scrollViewGrid;

	[SerializeField]
	protected MaterialItemRenderer _materialRenderer;

	public List<MaterialItemRenderer> materialRendererList = new List<MaterialItemRenderer>();

	/// <summary>
	/// Get the table ID of the stack clicked, or of the stack whose minus mark was clicked.
	/// </summary>
	public Action<StackItemTableID> OnInventoryStackItemClick;
	public Action<StackItemTableID> OnInventoryStackMinusItemClick;

	/// <summary>
	/// Shows these stacks in the grid, in place of those shown.
	/// </summary>
	public virtual void setInventoryData(StackInventoryItem[] _arguments)
	{
		DestroyRenderer();
		for (int i = 0; i < _arguments.Length; i++)
		{
			RendererInstantiate(i).setData(_arguments[i], OnItemClick, true, false, item => OnItemMinusClick(item.StackItemTableID));
		}
		OnSortRenderer();
	}

	void OnItemClick(StackItemTableID id)
	{
		if (OnInventoryStackItemClick != null)
		{
			OnInventoryStackItemClick(id);
		}
	}

	void OnItemMinusClick(StackItemTableID id)
	{
		if (OnInventoryStackMinusItemClick != null)
		{
			OnInventoryStackMinusItemClick(id);
		}
	}

	/// <summary>
	/// Makes the renderer of that place in the grid.
	/// </summary>
	protected MaterialItemRenderer RendererInstantiate(int index)
	{
		MaterialItemRenderer renderer = NGUITools.AddChild(_scrollViewGrid.gameObject, _materialRenderer.gameObject).GetComponent<MaterialItemRenderer>();
		renderer.name = GetRendererName(index);
		materialRendererList.Add(renderer);
		return renderer;
	}

	protected string GetRendererName(int index)
	{
		return "MaterialItemRenderer" + index.ToString("000");
	}

	/// <summary>
	/// Drops the destroyed renderers, names the rest in order and lays the grid out again.
	/// </summary>
	protected void OnSortRenderer()
	{
		materialRendererList.RemoveAll(renderer => renderer == null);
		Renaming(0);
		_scrollViewGrid.Reposition();
	}

	protected virtual void Renaming(int startIndex)
	{
		for (int i = startIndex; i < materialRendererList.Count; i++)
		{
			materialRendererList[i].name = GetRendererName(i);
		}
	}

	protected void DestroyRenderer()
	{
		foreach (MaterialItemRenderer renderer in materialRendererList)
		{
			Destroy(renderer.gameObject);
		}
		materialRendererList.Clear();
	}

	/// <summary>
	/// The renderer of that stack; null when none shows it.
	/// </summary>
	protected MaterialItemRenderer FindInventoryMaterialItemRenderer(StackItemTableID stackItemTableID)
	{
		return materialRendererList.Find(renderer => renderer.m_stackTableID == stackItemTableID);
	}
}
