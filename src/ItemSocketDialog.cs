using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// An item's sockets and the runes in them: a rune of the bag picked, then an empty socket
/// clicked, puts the rune in (SocketItemAppend).
/// </summary>
public class ItemSocketDialog : CloseOnClickDialog
{
	public InventoryRenderer m_itemRenderer;
	/// <summary>The socket places, shown up to the item's socket count.</summary>
	public RuneSocketToggle[] m_sockets;
	/// <summary>The runes in the bag; a click picks one.</summary>
	public MaterialScrollView m_runeList;

	StackItemTableID m_rune = StackItemTableID.Invalid;

	public InventoryItem Item { get; private set; }

	/// <summary>
	/// bRefresh shows the item again in an open dialog.
	/// </summary>
	public void SetData(InventoryItem item, bool bRefresh)
	{
		Item = item;
		m_itemRenderer.setData(item, null);
		for (int i = 0; i < m_sockets.Length; i++)
		{
			m_sockets[i].gameObject.SetActive(i < item.Info.SocketCount);
			m_sockets[i].SetData(i, item, i < item.SocketInfos.Length ? item.SocketInfos[i] : StackItemTableID.Invalid, bRefresh, OnClickSocket);
		}
		m_rune = StackItemTableID.Invalid;
		m_runeList.OnInventoryStackItemClick = OnClickRune;
		m_runeList.setInventoryData(Engine.Instance.InventoryManager.ExtractStackItems(StackItemCategory.Rune).ToArray());
	}

	void OnClickRune(StackItemTableID rune)
	{
		m_rune = rune;
		foreach (RuneSocketToggle socket in m_sockets)
		{
			socket.ButtonEnable(socket.IsEmptySlot);
		}
	}

	void OnClickSocket(byte slot)
	{
		SocketItemAppendRequestPacket request = new SocketItemAppendRequestPacket { ItemID = Item.ID, AppendPos = slot, StackItemTableID = m_rune };
		PacketBoomerangForGameServer<SocketItemAppendRequestPacket, SocketItemAppendConfirmPacket> boomerang = new PacketBoomerangForGameServer<SocketItemAppendRequestPacket, SocketItemAppendConfirmPacket>(request);
		StartCoroutine(boomerang.Go(this, confirm =>
		{
			if (confirm.IsSuccess)
			{
				Engine.Instance.InventoryManager.RefreshStackItem(confirm.StackInventoryItem.StackItemTableID, confirm.StackInventoryItem.Count);
				Engine.Instance.InventoryManager.AddOrAppendItem(confirm.InventoryItem, false);
				SetData(confirm.InventoryItem, true);
			}
		}));
	}
}
