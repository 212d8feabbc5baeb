/*
 * Gacha reward kinds stored in a byte, None first at 0.
 */
namespace Assets.Script.Engine
{
	public enum GachaType : byte
	{
		None,
		Gold,
		Item,
		Stack_Item,
		Gem,
		HonorPoint,
		Stone,
		Icon,
		Fee,
		ItemGroup
	}
}
