/*
 * Elite stage reward types, None first, then material, item, gold and stone.
 */
namespace Assets.Script.Engine
{
	public enum EliteStageRewardType
	{
		None,
		AppendMaterial,
		AppendItem,
		AppendGold,
		Stone
	}
}
