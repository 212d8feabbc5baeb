/*
 * Equipment slot groups as sbyte: INVALID at -1, then A, B and ALL.
 */
namespace Assets.Script.Engine
{
	public enum EquipmentSlotGroup : sbyte
	{
		INVALID_EQUIPMENT_SLOT_GROUP = -1,
		EQUIPMENT_SLOT_A,
		EQUIPMENT_SLOT_B,
		EQUIPMENT_SLOT_ALL
	}
}
