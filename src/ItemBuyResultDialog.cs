/*
 * Sets a title from the receive type and the item's grade, and hands the item to the renderer, for
 * both bag items and stack items.
 */
using ServerLibrary.Packets;

/// <summary>
/// One item received (bought, rewarded or made), with its title.
/// </summary>
public class ItemBuyResultDialog : CloseOnClickDialog
{
	public UILabel m_titleLabel;
	public InventoryRenderer m_itemRenderer;

	public void SetData(InventoryItem item, UIDefines.ItemRecieveType recieveType)
	{
		m_titleLabel.text = UIDefines.GetReciveTypeTitleString(recieveType, item.Info.Grade);
		m_itemRenderer.setData(item, null);
	}

	public void SetData(StackInventoryItem item, UIDefines.ItemRecieveType recieveType)
	{
		m_titleLabel.text = UIDefines.GetReciveTypeTitleString(recieveType, item.Info.Grade);
		m_itemRenderer.setData(item, null);
	}
}
