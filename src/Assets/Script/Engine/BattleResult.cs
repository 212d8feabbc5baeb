/*
 * Value struct bundling per-battle counters such as potion uses, deaths and rolls with Hp, Attack
 * and Defence.
 */
namespace Assets.Script.Engine
{
	public struct BattleResult
	{
		public int UsingPotionCount;

		public int UsingPotionCount2;

		public int FallKillCount;

		public int PlayerDeadCount;

		public bool AutoPlay;

		public int GuardCounterCount;

		public int RollCount;

		public int Hp;

		public int Attack;

		public int Defence;
	}
}
