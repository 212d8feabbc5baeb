/*
 * Equipment slot indexes stored as sbyte, numbered from 0; COUNT equals the number of slots before
 * it (19), so inserting a slot ahead of it raises COUNT, and None follows after.
 */
namespace Assets.Script.Engine
{
    public enum EquipIndex : sbyte
    {
        Helmet,
        Armor,
        Glove,
        Boots,
        Weapon,
        Cloak,
        Ring,
        Necklace,
        Belt,
        Bracelet,
		StatCostumeWeapon,
		LookCostumeWeapon,
		StatCostumeArmor,
		LookCostumeArmor,
		StatCostumeUnderwear,
		LookCostumeUnderwear,
        Pet,
		TeamCostume,
		TeamWeapon,
        COUNT,
        None
    }
}
