using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using ServerLibrary.Packets.InfinityTower;
using ServerLibrary.Packets.KingdomStone;

/// <summary>
/// The body of the inventory dialog: a scroll view of the bag's items, then its stack items, that
/// fills itself once the dialog opens and refreshes whenever the inventory changes; a click on an
/// item or a stack item opens its information.
/// </summary>
public class InventoryWindow : MonoBehaviour
{
	public InventoryScrollView m_scrollView;
	/// <summary>The information of an item of the bag (equip, sell, upgrade...), opened by a click on the item.</summary>
	public ItemInformationDialog m_itemInformationDialogPrefab;
	/// <summary>The information of a stack item of the bag (sell, use, potion, rune, storage, making), opened by a click on it.</summary>
	public StackItemInfomationDialog m_stackItemInfomationDialogPrefab;
	/// <summary>Sell or break down at once the bag's weapons of the grades picked.</summary>
	public UIButton m_gradeSellButton;
	public UIButton m_gradeDisassembleButton;

	private ItemInformationDialog m_itemInformationDialog;
	private StackItemInfomationDialog m_stackItemInfomationDialog;

	/// <summary>False until the first fill is done; the dialog refuses to close before that.</summary>
	public bool LoadComplete { get; private set; }

	void Start()
	{
		Engine.Instance.InventoryManager.OnRefreshInventory += RefreshData;
		if (m_scrollView != null)
		{
			m_scrollView.OnInventoryItemClick += OnItemClick;
			m_scrollView.OnInventoryStackItemClick += OnStackItemClick;
		}
		if (m_gradeSellButton != null)
			m_gradeSellButton.onClick.Add(new EventDelegate(OnGradeSellButtonClick));
		if (m_gradeDisassembleButton != null)
			m_gradeDisassembleButton.onClick.Add(new EventDelegate(OnGradeDisassembleButtonClick));
		RefreshData();
		LoadComplete = true;
	}

	/// <summary>Shows the item's information beside the item worn in its place, one item at a time.</summary>
	void OnItemClick(ItemID id)
	{
		if (m_itemInformationDialog != null)
			return;
		InventoryItem item = Engine.Instance.InventoryManager.GetBagItem(id);
		m_itemInformationDialog = Instantiate(m_itemInformationDialogPrefab);
		m_itemInformationDialog.transform.parent = transform;
		m_itemInformationDialog.transform.localScale = Vector3.one;
		m_itemInformationDialog.SetData(item, Engine.Instance.InventoryManager.GetEquippedItem(item.EquipTargetIndex), false, true);
		m_itemInformationDialog.CreateItemSellDialog = OnItemSell;
		m_itemInformationDialog.CreateItemDisassembleDialog = OnItemDisassemble;
		m_itemInformationDialog.OnCreateKingdomstoneInfoDialog = OnCreateKingdomstoneInfoDialog;
	}

	/// <summary>Asks whether to sell the item; a yes sells it.</summary>
	void OnItemSell(ItemID id)
	{
		string sell = UIStringDatas.GetStringData(UIStringDatas.StringData.Sell);
		Engine.Instance.UIContainer.CreateNoticeDialog((int)NoticeDialogFlag.NORMAL, sell, sell, Engine.Instance.InventoryManager.GetBagItem(id).Info.Name, () => Engine.Instance.InventoryManager.ReqSellItem(id));
	}

	/// <summary>Asks whether to break the item down, showing the materials it gives; a yes breaks it down.</summary>
	void OnItemDisassemble(ItemID id)
	{
		Engine.Instance.UIContainer.CreateItemDisassembleDialog(Engine.Instance.InventoryManager.GetBagItem(id));
	}

	/// <summary>The kingdom stone dialog of the stone that the SS item belongs to, once the stones' levels are known.</summary>
	void OnCreateKingdomstoneInfoDialog(InventoryItem item)
	{
		PacketBoomerangForGameServer<KingdomStoneInfoRequestPacket, KingdomStoneInfoConfirmPacket> boomerang =
			new PacketBoomerangForGameServer<KingdomStoneInfoRequestPacket, KingdomStoneInfoConfirmPacket>(new KingdomStoneInfoRequestPacket());
		StartCoroutine(boomerang.Go(this, confirm =>
		{
			if (confirm.IsSuccess)
			{
				Engine.Instance.KingdomStoneManager.UpdateStoneInfos(confirm.KingdomStoneInfos);
				Engine.Instance.UIContainer.CreateKingdomStoneDialog(KingdomStoneTable.GetInfo(item.Info.KingdomStoneID), RefreshData, null);
			}
		}));
	}

	/// <summary>Shows the stack item's information, one at a time; its use button uses a buff item.</summary>
	void OnStackItemClick(StackItemTableID id)
	{
		if (m_stackItemInfomationDialog != null)
			return;
		m_stackItemInfomationDialog = Instantiate(m_stackItemInfomationDialogPrefab);
		m_stackItemInfomationDialog.transform.parent = transform;
		m_stackItemInfomationDialog.transform.localScale = Vector3.one;
		m_stackItemInfomationDialog.OnCreateMakingDialog = OnCreateMakingDialog;
		m_stackItemInfomationDialog.SetData(Engine.Instance.InventoryManager.GetStackInventoryItem(id), Engine.Instance.InventoryManager.ReqUseBuffItem);
	}

	/// <summary>The crafting dialog on the tab of the making that produces the stack item, that making picked.</summary>
	void OnCreateMakingDialog(int producedID)
	{
		Engine.Instance.UIContainer.CreateMakingDialog(ItemProducedTable.GetByProduceID(producedID).Tap - 1, producedID);
	}

	void OnGradeSellButtonClick()
	{
		Engine.Instance.UIContainer.CreateGradeSellDialog(ItemTab.Weapon);
	}

	void OnGradeDisassembleButtonClick()
	{
		Engine.Instance.UIContainer.CreateGradeDisassembleDialog(ItemTab.Weapon);
	}

	void OnDestroy()
	{
		OnClose();
	}

	/// <summary>Fills the scroll view with the items in the bag, then its stack items, keeping the scroll position.</summary>
	public void RefreshData()
	{
		if (m_scrollView == null)
			return;
		var items = new List<InventoryItem>(Engine.Instance.InventoryManager.ExtractItems(ItemCategory.Equip));
		m_scrollView.setInventoryData(items, Engine.Instance.InventoryManager.ExtractStackItems(StackItemCategory.All), true);
	}

	/// <summary>Stops following inventory changes.</summary>
	public void OnClose()
	{
		if (Engine.Instance != null && Engine.Instance.InventoryManager != null)
			Engine.Instance.InventoryManager.OnRefreshInventory -= RefreshData;
	}

	/// <summary>Lets the rest of the UI (badges, bars) redraw from the inventory once the dialog is gone.</summary>
	public void OnRefreshDialog()
	{
		Engine.Instance.InventoryManager.Refresh();
	}
}
