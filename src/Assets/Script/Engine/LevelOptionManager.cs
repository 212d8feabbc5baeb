namespace Assets.Script.Engine
{
	/// <summary>
	/// The options a creature gets from its level. The level's stats themselves are set by
	/// CreatureStat.Init, so this only keeps its creature.
	/// </summary>
	public class LevelOptionManager
	{
		private readonly CreatureScript m_creature;

		public LevelOptionManager(CreatureScript creature)
		{
			m_creature = creature;
		}
	}
}
