using ServerLibrary.Packets;

/// <summary>
/// Lists the items of a package or of a reward, one renderer an item.
/// </summary>
public class ItemListDialog : CloseOnClickDialog
{
	public InventoryRenderer m_itemRendererPrefab;
	public UIGrid m_grid;
	public UITextureLoaderFromAssetBundle m_previewTexture;

	/// <summary>
	/// A costume package, by its preview picture.
	/// </summary>
	public void SetData(CostumeRewardInfo data)
	{
		Clear();
		m_previewTexture.SetTextureName(data.PrevShowImageURL);
	}

	public void SetData(ItemTableID[] itemList, StackItemTableID[] stackItemList)
	{
		Clear();
		foreach (ItemTableID id in itemList)
		{
			AddRenderer().setData(ItemTable.GetItemInfo(id));
		}
		foreach (StackItemTableID id in stackItemList)
		{
			AddRenderer().setData(StackItemTable.GetInfo(id));
		}
		m_grid.Reposition();
	}

	InventoryRenderer AddRenderer()
	{
		return NGUITools.AddChild(m_grid.gameObject, m_itemRendererPrefab.gameObject).GetComponent<InventoryRenderer>();
	}

	void Clear()
	{
		for (int i = m_grid.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(m_grid.transform.GetChild(i).gameObject);
		}
	}
}
