/*
 * Plain data record for one inventory item. It holds the item's identity, table row, equip and
 * lock state, value, level and experience, dynamic and legend options, sockets, trade count and
 * slot-group placement.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public partial class InventoryItem
	{
		public ItemID ID;
		public ItemTableID ItemTableID;
		public bool Equip;
		public bool ItemLock;
		public int Value;
		public byte Level;
		public int Exp;
		public DynamicOption[] DynamicOptions;
		public DynamicOption[] LegendDynamicOptions;
		public StackItemTableID[] SocketInfos;
		public int DynamicOptionGroupID;
		public int AddLevelupRate;
		public int TradePossibleCount;
		public CostumeEquipSlotGroup EquipCostumeGroup;
		public EquipIndex EquipIndex;
		public byte ChangedDynamicOptionPosition;
		public EquipmentSlotGroup EquipmentSlotGroup;

		/// <summary>
		/// Sets only eight fields; Equip, ItemLock, LegendDynamicOptions and the rest keep their
		/// defaults. The arrays are stored as the caller's references, not copies. Level is cast to
		/// byte, so without overflow checking it wraps: 256 becomes 0 and 300 becomes 44.
		/// </summary>
		public InventoryItem(ItemID id, ItemTableID itemTableID, EquipIndex equipIndex, int value, int level, int exp, DynamicOption[] dynamicOptions, StackItemTableID[] socketInfos)
		{
			ID = id;
			ItemTableID = itemTableID;
			EquipIndex = equipIndex;
			Value = value;
			Level = (byte)level;
			Exp = exp;
			DynamicOptions = dynamicOptions;
			SocketInfos = socketInfos;
		}

		public InventoryItem()
		{
		}

		/// <summary>
		/// Read-only mirror of Equip, separate from EquipIndex.
		/// </summary>
		public bool IsEquip { get { return Equip; } }
	}
}
