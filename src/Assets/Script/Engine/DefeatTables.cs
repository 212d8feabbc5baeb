namespace Assets.Script.Engine
{
	/// <summary>
	/// How the bigger monsters resist reactions. Each table has a resistance; an attack's
	/// priority gives it power (normal 1, rare 2, skill 3, groggy 4). The reactions rank as
	/// defeat 1, knockback 2, knockdown 3, flying 4, and a hit keeps its reaction only as far as
	/// power + 1 - resistance reaches; stuns, freezes and guard breaks need power above the
	/// resistance.
	/// </summary>
	public static class DefeatTables
	{
		public abstract class DefeatTable
		{
			protected abstract int Resistance { get; }

			public DefeatType Get(AttackTable.AttackPriority attackPriority, DefeatType defeatType)
			{
				int power = Power(attackPriority);
				switch (defeatType)
				{
					case DefeatType.Stun:
					case DefeatType.Freeze:
					case DefeatType.GuardDefeat:
						return power > Resistance ? defeatType : DefeatType.None;
					case DefeatType.None:
						return DefeatType.None;
				}
				int reach = power + 1 - Resistance;
				int level = System.Math.Min(Level(defeatType), reach);
				switch (level)
				{
					case 1: return DefeatType.Defeat;
					case 2: return DefeatType.Knockback;
					case 3: return DefeatType.Knockdown;
					case 4: return DefeatType.FlyingDefeat;
					default: return level > 4 ? defeatType : DefeatType.None;
				}
			}

			private static int Power(AttackTable.AttackPriority attackPriority)
			{
				switch (attackPriority)
				{
					case AttackTable.AttackPriority.Rare: return 2;
					case AttackTable.AttackPriority.Skill: return 3;
					case AttackTable.AttackPriority.Groggy: return 4;
					default: return 1;
				}
			}

			private static int Level(DefeatType defeatType)
			{
				switch (defeatType)
				{
					case DefeatType.Knockback: return 2;
					case DefeatType.Knockdown: return 3;
					case DefeatType.FlyingDefeat: return 4;
					default: return 1;
				}
			}
		}

		public class ToSemiBossMonster : DefeatTable
		{
			protected override int Resistance { get { return 1; } }
		}

		public class ToBossMonster : DefeatTable
		{
			protected override int Resistance { get { return 2; } }
		}

		public class ToChapterBossMonster : DefeatTable
		{
			protected override int Resistance { get { return 2; } }
		}

		public class ToRaidMonster : DefeatTable
		{
			protected override int Resistance { get { return 3; } }
		}
	}
}
