using Assets.Script.Engine;

/// <summary>
/// Named equipment slot groups: NONE is an item in no group, FIRST one worn in every group (it
/// always counts as the current group).
/// </summary>
public static class EquipmentSlotGroups
{
	public const EquipmentSlotGroup NONE = EquipmentSlotGroup.INVALID_EQUIPMENT_SLOT_GROUP;
	public const EquipmentSlotGroup FIRST = EquipmentSlotGroup.EQUIPMENT_SLOT_ALL;
}
