namespace Assets.Script.Engine
{
	/// <summary>Groups of creature types.</summary>
	public static class CreatureTypeHelper
	{
		/// <summary>Every kind of monster, bosses included (the 1000 block).</summary>
		public static bool IsMonsterType(CreatureType creatureType)
		{
			return (int)creatureType / 1000 == 1;
		}

		public static bool IsBoss(CreatureType creatureType)
		{
			return creatureType == CreatureType.BossMonster
				|| creatureType == CreatureType.RaidBossMonster
				|| creatureType == CreatureType.ChapterBossMonster;
		}

		/// <summary>Creatures too big to be pushed around, blocked or dropped off the map.</summary>
		public static bool IsMassive(CreatureType creatureType)
		{
			return IsBoss(creatureType) || creatureType == CreatureType.Statue || creatureType == CreatureType.Tank;
		}

		/// <summary>Creatures that fight the players: monsters, statues, toads and tanks.</summary>
		public static bool IsEnemyType(CreatureType creatureType)
		{
			return IsMonsterType(creatureType) || creatureType == CreatureType.Statue
				|| creatureType == CreatureType.GoldenToad || creatureType == CreatureType.Tank;
		}
	}
}
