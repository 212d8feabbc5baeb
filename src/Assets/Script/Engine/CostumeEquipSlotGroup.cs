/*
 * Costume slot groups stored as sbyte, with UNEQUIP at -1 before STAT and LOOK.
 */
namespace Assets.Script.Engine
{
	public enum CostumeEquipSlotGroup : sbyte
	{
		COSTUME_EQUIP_SLOT_GROUP_UNEQUIP = -1,
		COSTUME_EQUIP_SLOT_GROUP_STAT,
		COSTUME_EQUIP_SLOT_GROUP_LOOK
	}
}
