/*
 * Holds the win pose. Start hides the invincibility display, sets the animation speed to the given
 * factor and plays "victory" with sound only if playSound is set. Finished is always false, so the
 * state lasts until it is replaced, and End puts the animation speed back to 1.
 */
using Assets.Script.Engine;

namespace CreatureStates
{
	/// <summary>
	/// The win pose at the end of a fight; it holds until the scene changes.
	/// </summary>
	public class VictoryState : ICreatureState
	{
		private readonly CreatureScript m_creature;
		private readonly bool m_playSound;
		private readonly float m_actionSpeedFactor;

		public VictoryState(CreatureScript creature, bool playSound, float actionSpeedFactor)
		{
			m_creature = creature;
			m_playSound = playSound;
			m_actionSpeedFactor = actionSpeedFactor;
		}

		public CreatureStateType Type { get { return CreatureStateType.Victory; } }
		public int Priority { get { return (int)StatePriority.Victory; } }
		public bool Finished { get { return false; } }
		public bool CanWarp { get { return true; } }

		public void Start()
		{
			m_creature.DisplayInvincible = false;
			m_creature.AnimationSpeed = m_actionSpeedFactor;
			m_creature.PlayAnimation("victory", true, 0f, true, 0f, m_playSound);
		}

		public void Update()
		{
		}

		public void End()
		{
			m_creature.AnimationSpeed = 1f;
		}
	}
}
