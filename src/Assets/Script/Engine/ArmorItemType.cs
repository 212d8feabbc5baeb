/*
 * Armor item kinds, with All at 0 ahead of the five slot kinds.
 */
namespace Assets.Script.Engine
{
    public enum ArmorItemType
    {
        All,
        Helmet,
        Armor,
        Glove,
        Boots,
        Cloak
    }
}
