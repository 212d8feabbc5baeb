/*
 * Holds a creature lying down, untargetable and with its AI paused, and sends a packet about the
 * sleep. Finished never turns true, so the state ends only when the manager starts another state
 * over it; End undoes the flags Start set, resumes the AI and also clears IsDeepSleep.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;

namespace CreatureStates
{
	/// <summary>
	/// Knocked out at zero hp without dying (a creature kept alive for a rescue or a reward):
	/// lying down, not targetable, until revived.
	/// </summary>
	public class DeepSleepState : ICreatureState
	{
		private readonly CreatureScript m_creature;
		private readonly float m_rotationY;
		private readonly NetID m_attackerNetID;

		public DeepSleepState(CreatureScript creature, float rotationY, NetID attackerNetID)
		{
			m_creature = creature;
			m_rotationY = rotationY;
			m_attackerNetID = attackerNetID;
		}

		public CreatureStateType Type { get { return CreatureStateType.DeepSleep; } }
		public int Priority { get { return (int)StatePriority.DeepSleep; } }
		public bool Finished { get { return false; } }
		public bool CanWarp { get { return false; } }

		public void Start()
		{
			// The rotation is set before the packet is built, so the packet carries the new
			// facing.
			m_creature.RotationY = m_rotationY;
			m_creature.PlayAnimation("knockdown_loop", false);
			m_creature.ExcludeToBeTarget = true;
			m_creature.IsLayDown = true;
			m_creature.PauseAI(true);
			m_creature.SendPacket(new DeepSleepPacket(m_creature.NetID, m_creature.Position, m_creature.RotationY, m_attackerNetID));
		}

		public void Update()
		{
		}

		public void End()
		{
			m_creature.ExcludeToBeTarget = false;
			m_creature.IsLayDown = false;
			m_creature.IsDeepSleep = false;
			m_creature.PauseAI(false);
		}
	}
}
