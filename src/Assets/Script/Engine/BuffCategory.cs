/*
 * Sorts buffs into buff or debuff, each solo or multi.
 */
namespace Assets.Script.Engine
{
	public enum BuffCategory
	{
		Buff_Solo,
		Buff_Multi,
		Debuff_Solo,
		Debuff_Multi
	}
}
