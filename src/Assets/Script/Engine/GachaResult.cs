/*
 * One gacha outcome: its type, a value and a stack count.
 */
namespace Assets.Script.Engine
{
	public struct GachaResult
	{
		public GachaType GachaType;

		public int Value;

		public int StackCount;
	}
}
