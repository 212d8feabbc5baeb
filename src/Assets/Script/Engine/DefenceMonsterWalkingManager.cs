using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Remembers where a monster of a defence or exploration map began, so its AI can take it
	/// back to its lane when it loses its target.
	/// </summary>
	public class DefenceMonsterWalkingManager
	{
		private readonly CreatureScript m_creature;
		private readonly Vector3 m_origin;

		public DefenceMonsterWalkingManager(CreatureScript creature)
		{
			m_creature = creature;
			m_origin = creature.Position;
		}

		public Vector3 Origin
		{
			get { return m_origin; }
		}
	}
}
