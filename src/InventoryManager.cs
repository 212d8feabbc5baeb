using System;
using System.Collections.Generic;
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using ServerLibrary;
using ServerLibrary.Packets;
using ServerLibrary.Packets.SharedStorage;

/// <summary>
/// The playing character's bag: items (equipped or not), stack items (counted), the money
/// kinds and the bag sizes. Req* ask the game server and apply its answer; OnRefreshInventory
/// tells the dialogs after each change (once for a batch of changes). Items that arrived since
/// the player last looked are marked new.
/// </summary>
public class InventoryManager
{
	private readonly List<InventoryItem> m_items = new List<InventoryItem>();
	private readonly List<StackInventoryItem> m_stackItems = new List<StackInventoryItem>();
	private readonly HashSet<ItemID> m_newItems = new HashSet<ItemID>();
	private readonly HashSet<StackItemTableID> m_newStackItems = new HashSet<StackItemTableID>();
	private int m_expansionCount;
	private int m_petExpansionCount;

	public Gold CurrentGold { get; set; }
	public Gem CurrentGem { get; set; }
	public int CurrentHonor { get; set; }
	public int CurrentSP { get; set; }
	public int CurrentAkkad { get; set; }

	/// <summary>The potion packs in the two potion slots.</summary>
	public StackItemTableID EquipPotionItem { get; internal set; }
	public StackItemTableID EquipSpecialPotionItem { get; internal set; }

	public event Action OnRefreshInventory;
	/// <summary>The bag (or pet bag) grew.</summary>
	public event Action<ExpansionType> OnRefreshInventorySize;
	public event Action<SharedStorageType> OnSharedItemToStorage;
	public event Action<SharedStorageType> OnSharedStackItemToStorage;

	public int TotalInventoryCount
	{
		get { return FormulaTable.Get(FormulaDataTitle.Default_Inventory_Count).Value + m_expansionCount * FormulaTable.Get(FormulaDataTitle.Inventory_Add_Count).Value; }
	}

	public int TotalPetInventoryCount
	{
		get { return FormulaTable.Get(FormulaDataTitle.Default_Pet_Inventory_Count).Value + m_petExpansionCount * FormulaTable.Get(FormulaDataTitle.Inventory_Add_Count).Value; }
	}

	/// <summary>Unequipped items other than pets.</summary>
	public int ItemCountInBag
	{
		get { return m_items.FindAll(item => !item.Equip && !IsPet(item)).Count; }
	}

	public int PetItemCountInBag
	{
		get { return m_items.FindAll(item => !item.Equip && IsPet(item)).Count; }
	}

	public int RemainInventoryCount
	{
		get { return TotalInventoryCount - ItemCountInBag; }
	}

	public int RemainPetCount
	{
		get { return TotalPetInventoryCount - PetItemCountInBag; }
	}

	private static bool IsPet(InventoryItem item)
	{
		ItemInfo info = item.Info;
		return info != null && info.Category == ItemCategory.Pet;
	}

	/// <summary>The bag of the character chosen on the server.</summary>
	public void SetItems(InventoryItem[] items, StackInventoryItem[] stackItems, int expansionCount, int petExpansionCount)
	{
		m_items.Clear();
		m_stackItems.Clear();
		m_newItems.Clear();
		m_newStackItems.Clear();
		if (items != null)
		{
			m_items.AddRange(items);
		}
		if (stackItems != null)
		{
			m_stackItems.AddRange(stackItems);
		}
		m_expansionCount = expansionCount;
		m_petExpansionCount = petExpansionCount;
		Refresh();
	}

	/// <summary>Set by every change of the bag until a screen that polls it has redrawn (ClearDirty).</summary>
	public bool DirtyFlag { get; private set; }

	public void ClearDirty()
	{
		DirtyFlag = false;
	}

	public void Refresh()
	{
		DirtyFlag = true;
		if (OnRefreshInventory != null)
		{
			OnRefreshInventory();
		}
	}

	public InventoryItem GetBagItem(ItemID id)
	{
		return m_items.Find(item => item.ID == id);
	}

	public InventoryItem GetEquippedItem(EquipIndex index)
	{
		return m_items.Find(item => item.Equip && item.EquipIndex == index);
	}

	public List<InventoryItem> ExtractItems(ItemCategory category)
	{
		return m_items.FindAll(item => item.Info != null && (item.Info.Category & category) != 0);
	}

	public List<InventoryItem> ExtractItemsBySelectedGradeOrHigher(GradeType grade)
	{
		return m_items.FindAll(item => item.Info != null && item.Info.Grade >= grade);
	}

	public StackInventoryItem[] ExtractStackItems(StackItemType type)
	{
		return m_stackItems.FindAll(item => item.Info != null && item.Info.StackItemType == type).ToArray();
	}

	/// <summary>The stack items of a category; All gives every one.</summary>
	public List<StackInventoryItem> ExtractStackItems(StackItemCategory category)
	{
		return m_stackItems.FindAll(item => category == StackItemCategory.All || (item.Info != null && item.Info.StackItemCategory == category));
	}

	public StackInventoryItem GetStackInventoryItem(StackItemTableID id)
	{
		return m_stackItems.Find(item => item.StackItemTableID == id);
	}

	/// <summary>The first stack item of a kind in the bag.</summary>
	public StackInventoryItem GetStackInventoryItem(StackItemType type)
	{
		return m_stackItems.Find(item => item.Info != null && item.Info.StackItemType == type);
	}

	/// <summary>
	/// Puts items in the bag (a known id is replaced). New ones are marked new when
	/// isNewThenPopup is set.
	/// </summary>
	public void AddOrAppendItem(InventoryItem[] src, bool isNewThenPopup = true, bool isCheckEvent = true, bool playSFX = false)
	{
		foreach (InventoryItem item in src)
		{
			PutItem(item, isNewThenPopup, playSFX);
		}
		if (src.Length > 0)
		{
			Refresh();
		}
	}

	public void AddOrAppendItem(InventoryItem item, bool isNewThenPopup = true, bool isCheckEvent = true, bool playSFX = false)
	{
		PutItem(item, isNewThenPopup, playSFX);
		Refresh();
	}

	/// <summary>AddOrAppendItem without Refresh(): callers that change many items refresh once at the end.</summary>
	internal void PutItem(InventoryItem item, bool isNewThenPopup, bool playSFX)
	{
		int index = m_items.FindIndex(bagItem => bagItem.ID == item.ID);
		if (index >= 0)
		{
			m_items[index] = item;
		}
		else
		{
			m_items.Add(item);
			if (isNewThenPopup)
			{
				m_newItems.Add(item.ID);
			}
		}
		if (playSFX)
		{
			AudioController.Play("UI_Effect_Treasurebox", Options.SfxVolume);
		}
	}

	public void RemoveItem(ItemID id)
	{
		TakeItem(id);
		Refresh();
	}

	public void RemoveItem(ItemID[] ids)
	{
		foreach (ItemID id in ids)
		{
			TakeItem(id);
		}
		if (ids.Length > 0)
		{
			Refresh();
		}
	}

	/// <summary>RemoveItem without Refresh(): callers that change many items refresh once at the end.</summary>
	internal void TakeItem(ItemID id)
	{
		m_items.RemoveAll(item => item.ID == id);
		m_newItems.Remove(id);
	}

	public void ReplaceItem(ItemID oldID, InventoryItem newItem)
	{
		int index = m_items.FindIndex(item => item.ID == oldID);
		if (index >= 0)
		{
			m_items[index] = newItem;
		}
		else
		{
			m_items.Add(newItem);
		}
		Refresh();
	}

	/// <summary>Sets the counts that the server sent for these stack items.</summary>
	public void RefreshStackItem(StackInventoryItem[] items)
	{
		foreach (StackInventoryItem item in items)
		{
			SetStackCount(item.StackItemTableID, item.Count, false);
		}
		if (items.Length > 0)
		{
			Refresh();
		}
	}

	/// <summary>Sets a stack item's count (0 removes it); a count that grew marks it new.</summary>
	public void RefreshStackItem(StackItemTableID stackItemTableID, int count, bool ignoreDevLog = false)
	{
		SetStackCount(stackItemTableID, count, ignoreDevLog);
		Refresh();
	}

	/// <summary>RefreshStackItem without Refresh(): callers that change many items refresh once at the end.</summary>
	internal void SetStackCount(StackItemTableID stackItemTableID, int count, bool ignoreDevLog)
	{
		StackInventoryItem item = GetStackInventoryItem(stackItemTableID);
		int oldCount = item != null ? item.Count : 0;
		if (count <= 0)
		{
			m_stackItems.RemoveAll(stack => stack.StackItemTableID == stackItemTableID);
		}
		else if (item != null)
		{
			item.Count = count;
		}
		else
		{
			m_stackItems.Add(new StackInventoryItem(stackItemTableID, count));
		}
		if (count > oldCount)
		{
			m_newStackItems.Add(stackItemTableID);
		}
		if (!ignoreDevLog)
		{
			Util.DevLogFormat("stack item {0}: {1} -> {2}", stackItemTableID.RawValue, oldCount, count);
		}
	}

	/// <summary>Takes the items, stack item counts or gems a server notice carries (auction results among them).</summary>
	public void RefreshIAuctiontems(IPacket packet)
	{
		InventoryInfoNotifyPacket inventory = packet as InventoryInfoNotifyPacket;
		if (inventory != null && inventory.InventoryItems != null)
		{
			foreach (InventoryItem item in inventory.InventoryItems)
			{
				PutItem(item, true, false);
			}
		}
		StackItemInfoNotifyPacket stack = packet as StackItemInfoNotifyPacket;
		if (stack != null && stack.StackInventoryItems != null)
		{
			foreach (StackInventoryItem item in stack.StackInventoryItems)
			{
				SetStackCount(item.StackItemTableID, item.Count, true);
			}
		}
		GemInfoNotifyPacket gem = packet as GemInfoNotifyPacket;
		if (gem != null)
		{
			CurrentGem = gem.Gem;
		}
		Refresh();
	}

	public bool HasNewArrivalAllItems()
	{
		return m_newItems.Count > 0 || m_newStackItems.Count > 0;
	}

	public bool HasNewArrivalPet()
	{
		foreach (ItemID id in m_newItems)
		{
			InventoryItem item = GetBagItem(id);
			if (item != null && IsPet(item))
			{
				return true;
			}
		}
		return false;
	}

	public bool IsNewArrivalStackItem(StackItemType type)
	{
		foreach (StackItemTableID id in m_newStackItems)
		{
			StackItemInfo info = StackItemTable.GetInfo(id);
			if (info != null && info.StackItemType == type)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>The player has looked at the bag: nothing is new any more.</summary>
	public void BetterEquipedItemClear()
	{
		m_newItems.Clear();
		m_newStackItems.Clear();
	}

	/// <summary>
	/// Whether the money of a kind covers a cost; when it does not and showDialog is set, the
	/// player is told, and onFail runs.
	/// </summary>
	public bool CanBuy(int cost, PurchaseType purchaseType = PurchaseType.Gold, bool showDialog = true, Action onFail = null)
	{
		int have;
		switch (purchaseType)
		{
			case PurchaseType.Gold: have = (int)CurrentGold.RawValue; break;
			case PurchaseType.Gem: have = (int)CurrentGem.RawValue; break;
			case PurchaseType.HonorPoint: have = CurrentHonor; break;
			case PurchaseType.Akkad: have = CurrentAkkad; break;
			case PurchaseType.GuildPoint: have = Engine.Instance.GuildManager.MyGuildPoint; break;
			default: return true;
		}
		if (have >= cost)
		{
			return true;
		}
		if (showDialog && Engine.Instance.UIContainer != null)
		{
			Engine.Instance.UIContainer.CreateNotEnoughGoodsDialog(0, purchaseType, cost);
		}
		if (onFail != null)
		{
			onFail();
		}
		return false;
	}

	public bool CanBuy(ShopItemInfo shopItemInfo, bool showDialog, Action onFail)
	{
		return CanBuy(shopItemInfo.Price, shopItemInfo.PurchaseType, showDialog, onFail);
	}

	/// <summary>
	/// Uses one of the potions in the HP slot: the player heals by the potion's option (its value
	/// in the option table), the game server is told, and the combat HUD shows the count left.
	/// With no potion worn or left nothing is used.
	/// </summary>
	public void UseHpPotion()
	{
		StackInventoryItem potion = GetStackInventoryItem(EquipPotionItem);
		if (potion != null)
		{
			CreatureScript player = Engine.Instance.Player;
			foreach (OptionValue value in potion.Info.UniqueOption.Values)
			{
				OptionApply.ApplyOption(player, value);
			}
			player.SendPacket(new UseHpPotionPacket { NetID = player.NetID, Value = 1 });
			RefreshStackItem(EquipPotionItem, potion.Count - 1, true);
			Engine.Instance.UIContainer.CombatHUDScene.SetHpPotionData();
		}
	}

	/// <summary>Tells the village HUD an item level-up succeeded (the skip of its show).</summary>
	public void OnItemLevelupSuccess(Action skip)
	{
		VillageHUDScene hud = Engine.Instance.UIContainer != null ? Engine.Instance.UIContainer.HudScene.GetComponentInChildren<VillageHUDScene>() : null;
		if (hud != null)
		{
			hud.OnItemLevelupSuccess = skip;
		}
	}

	#region requests

	/// <summary>
	/// Marks an item equipped in a slot of the current equipment set (the server has equipped it),
	/// the slot's former item not.
	/// </summary>
	public void EquipItem(ItemID itemID, EquipIndex equipIndex)
	{
		InventoryItem previous = GetEquippedItem(equipIndex);
		if (previous != null && previous.ID != itemID)
		{
			previous.Equip = false;
			previous.EquipmentSlotGroup = EquipmentSlotGroups.NONE;
		}
		InventoryItem item = GetBagItem(itemID);
		if (item != null)
		{
			item.Equip = true;
			item.EquipIndex = equipIndex;
			item.EquipmentSlotGroup = Engine.Instance.CurrentEquipmentSlotGroup;
		}
		Refresh();
	}

	/// <summary>Buys a bigger bag (gems), then tells OnRefreshInventorySize.</summary>
	public void OnExtentInventorySize()
	{
		Send<InventoryExpansionRequestPacket, InventoryExpansionConfirmPacket>(new InventoryExpansionRequestPacket { ExpansionType = ExpansionType.EXPANSION_TYPE_ITEM }, confirm =>
		{
			if (!confirm.IsSuccess)
			{
				return;
			}
			m_expansionCount = confirm.ExpansionCount;
			CurrentGem = confirm.Gem;
			Refresh();
			if (OnRefreshInventorySize != null)
			{
				OnRefreshInventorySize(ExpansionType.EXPANSION_TYPE_ITEM);
			}
		});
	}

	private static void Send<TSend, TReceive>(TSend packet, Action<TReceive> onReceive)
		where TSend : AbstractRequestPacket, IPacket
		where TReceive : IPacket
	{
		PacketBoomerangForGameServer<TSend, TReceive> boomerang = new PacketBoomerangForGameServer<TSend, TReceive>(packet);
		Engine.Instance.ServerConnector.StartCoroutine(boomerang.Go(Engine.Instance.ServerConnector, onReceive, true, null, true));
	}

	public void ReqEquipItem(ItemID itemID, EquipIndex equipIndex)
	{
		Send<ItemEquipRequestPacket, ItemEquipConfirmPacket>(new ItemEquipRequestPacket { ItemID = itemID, EquipIndex = equipIndex }, confirm =>
		{
			if (confirm.Success)
			{
				EquipItem(itemID, equipIndex);
			}
		});
	}

	public void ReqUnEquipItem(ItemID itemID, bool isAll = false)
	{
		Send<ItemUnEquipRequestPacket, ItemUnEquipConfirmPacket>(new ItemUnEquipRequestPacket { ItemID = itemID, IsAll = isAll }, confirm =>
		{
			if (!confirm.Success)
			{
				return;
			}
			foreach (InventoryItem item in m_items)
			{
				if (item.ID == itemID || (isAll && item.Equip))
				{
					item.Equip = false;
					item.EquipmentSlotGroup = EquipmentSlotGroups.NONE;
				}
			}
			Refresh();
		});
	}

	public void ReqEquipStackItem(StackInventoryItem stackItem)
	{
		bool special = stackItem.Info != null && stackItem.Info.StackItemType == StackItemType.SpecialPotion;
		StackItemEquipSlotIndex slot = special ? StackItemEquipSlotIndex.STACK_ITEM_EQUIP_SLOT_INDEX_SPECIAL : StackItemEquipSlotIndex.STACK_ITEM_EQUIP_SLOT_INDEX_HP;
		Send<StackItemEquipRequestPacket, StackItemEquipConfirmPacket>(new StackItemEquipRequestPacket { TargetSlotIndex = slot, StackItemTableID = stackItem.StackItemTableID }, confirm =>
		{
			if (!confirm.IsSuccess)
			{
				return;
			}
			if (special)
			{
				EquipSpecialPotionItem = stackItem.StackItemTableID;
			}
			else
			{
				EquipPotionItem = stackItem.StackItemTableID;
			}
			Refresh();
		});
	}

	public void ReqUnEquipStackItem(StackInventoryItem stackItem)
	{
		bool special = stackItem.StackItemTableID == EquipSpecialPotionItem;
		StackItemEquipSlotIndex slot = special ? StackItemEquipSlotIndex.STACK_ITEM_EQUIP_SLOT_INDEX_SPECIAL : StackItemEquipSlotIndex.STACK_ITEM_EQUIP_SLOT_INDEX_HP;
		Send<StackItemEquipRequestPacket, StackItemEquipConfirmPacket>(new StackItemEquipRequestPacket { TargetSlotIndex = slot, StackItemTableID = StackItemTableID.Invalid }, confirm =>
		{
			if (!confirm.IsSuccess)
			{
				return;
			}
			if (special)
			{
				EquipSpecialPotionItem = StackItemTableID.Invalid;
			}
			else
			{
				EquipPotionItem = StackItemTableID.Invalid;
			}
			Refresh();
		});
	}

	/// <summary>Breaks the item down: it goes, and the materials the server gives (their new totals) come in.</summary>
	public void ReqDisassembleItem(ItemID itemID)
	{
		Send<DisassembleRequestPacket, DisassembleConfirmPacket>(new DisassembleRequestPacket { ItemID = itemID }, confirm =>
		{
			if (confirm.IsSuccess)
			{
				RemoveItem(itemID);
				RefreshStackItem(confirm.TotalStackItems);
			}
		});
	}

	/// <summary>Sells the item: the server's update takes it out and pays its gold.</summary>
	public void ReqSellItem(ItemID itemID)
	{
		Send<ItemSellRequestPacket, ItemSellConfirmPacket>(new ItemSellRequestPacket { ItemID = itemID }, confirm =>
		{
			if (confirm.IsSuccess)
			{
				ClientDataUpdater.ClientDataUpdate(confirm._ClientUpdater);
			}
		});
	}

	public void ReqSellStackItem(StackInventoryItem stackItem, int count)
	{
		StackItemSellRequestPacket request = new StackItemSellRequestPacket { StackItemTableIDs = new[] { stackItem.StackItemTableID }, StackCount = count };
		Send<StackItemSellRequestPacket, StackItemSellConfirmPacket>(request, confirm =>
		{
			if (confirm.IsSuccess)
			{
				RefreshStackItem(stackItem.StackItemTableID, stackItem.Count - confirm.StackCount, false);
				ClientDataUpdater.ClientDataUpdate(confirm._ClientUpdater);
			}
		});
	}

	/// <summary>Uses one of a buff item: its timed options (the server's) start on the player, with their icons.</summary>
	public void ReqUseBuffItem(StackInventoryItem stackItem)
	{
		Send<UseBuffItemRequestPacket, UseBuffItemConfirmPacket>(new UseBuffItemRequestPacket { StackItemTableID = stackItem.StackItemTableID }, confirm =>
		{
			if (confirm.IsSuccess)
			{
				// The scene's logic holds the options applied, as it does an event's.
				TimeOptionManagerWrap timeOptions = UnityEngine.Object.FindObjectOfType<Assets.Script.BaseLogicScript>().TimeOptionManagerWrap;
				timeOptions.AddRange(confirm.TimeOptionInfos);
				timeOptions.ApplyAll(Engine.Instance.Player);
				RefreshStackItem(stackItem.StackItemTableID, confirm.StackInventoryItem.Count, false);
			}
		});
	}

	/// <summary>Moves an item between the bag and the shared storage (and its cache, the StorageManager).</summary>
	public void ReqSharedStorageItem(ItemID itemID, SharedStorageType type)
	{
		Send<SharedStorageItemRequestPacket, SharedStorageItemConfirmPacket>(new SharedStorageItemRequestPacket { SharedStorageType = type, ItemID = itemID }, confirm =>
		{
			if (!confirm.IsSuccess)
			{
				return;
			}
			if (type == SharedStorageType.PUT)
			{
				RemoveItem(itemID);
				Engine.Instance.StorageManager.AddOrAppendInventoryItem(confirm.InventoryItem);
			}
			else if (confirm.InventoryItem != null)
			{
				AddOrAppendItem(confirm.InventoryItem, true, false, false);
				Engine.Instance.StorageManager.RemoveItem(itemID);
			}
			if (OnSharedItemToStorage != null)
			{
				OnSharedItemToStorage(type);
			}
		});
	}

	public void ReqSharedStorageStackItem(StackItemTableID stackItemTableID, int count, SharedStorageType type)
	{
		Send<SharedStorageStackItemRequestPacket, SharedStorageStackItemConfirmPacket>(new SharedStorageStackItemRequestPacket { SharedStorageType = type, StackItemTableID = stackItemTableID, StackCount = count }, confirm =>
		{
			if (!confirm.IsSuccess)
			{
				return;
			}
			RefreshStackItem(stackItemTableID, confirm.StackCount, true);
			Engine.Instance.StorageManager.RefreshStackItem(stackItemTableID, confirm.StorageStackCount);
			if (OnSharedStackItemToStorage != null)
			{
				OnSharedStackItemToStorage(type);
			}
		});
	}

	#endregion
}
