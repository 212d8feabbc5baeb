using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A page of the crafting window: the recipes of one produced type, one MakingAttributeRenderer
/// each; a click picks a recipe.
/// </summary>
public class MakingStackItemDialog : MonoBehaviour
{
	public MakingAttributeRenderer m_rendererPrefab;
	public UIGrid m_grid;

	public ProducedType m_producedType;
	public UILabel m_noticeLabel;

	/// <summary>
	/// Shows the recipes, the one the player came for (-1: none) picked.
	/// </summary>
	public void SetData(int selectedProducedID)
	{
		RefreshMakingItemDatas();
		if (selectedProducedID >= 0)
		{
			OnClickRenderer(selectedProducedID);
		}
	}

	/// <summary>
	/// Lists the recipes again, e.g. after materials were bought.
	/// </summary>
	public void RefreshMakingItemDatas()
	{
		for (int i = m_grid.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(m_grid.transform.GetChild(i).gameObject);
		}

		ItemProducedTable.TabInfo tab;
		if (!ItemProducedTable.GetAllDataByProdecedType().TryGetValue(m_producedType, out tab))
		{
			return;
		}
		foreach (ItemProducedInfo info in tab.infos)
		{
			MakingAttributeRenderer renderer = NGUITools.AddChild(m_grid.gameObject, m_rendererPrefab.gameObject).GetComponent<MakingAttributeRenderer>();
			renderer.SetData(info, OnClickRenderer);
		}
		m_grid.Reposition();
	}

	void OnClickRenderer(int producedID)
	{
		ItemProducedInfo info = ItemProducedTable.GetByProduceID(producedID);
		m_noticeLabel.text = info != null ? info.Title : string.Empty;
	}
}
