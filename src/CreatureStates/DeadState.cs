/*
 * Start runs once and does all the work: it plays the fall, turns off navigation, sends the death
 * packet, records the kill if asked, then calls the creature's own death handler. Update does
 * nothing, and Finished is always false, so only a higher-priority state can replace this one. End
 * turns navigation back on.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;

namespace CreatureStates
{
	/// <summary>
	/// Dead: the creature falls, is reported and counted once, and stays in this state until
	/// revived or destroyed.
	/// </summary>
	public class DeadState : ICreatureState
	{
		private readonly CreatureScript m_creature;
		private readonly DefeatType m_defeatType;
		private readonly NetID m_attackerNetID;
		private readonly bool m_killRecording;
		private readonly bool m_playAnimation;

		public DeadState(CreatureScript creature, DefeatType defeatType, NetID attackerNetID, bool killRecording, bool playAnimation)
		{
			m_creature = creature;
			m_defeatType = defeatType;
			m_attackerNetID = attackerNetID;
			m_killRecording = killRecording;
			m_playAnimation = playAnimation;
		}

		public CreatureStateType Type { get { return CreatureStateType.Dead; } }
		public int Priority { get { return (int)StatePriority.Dead; } }
		public bool Finished { get { return false; } }
		public bool CanWarp { get { return false; } }

		public void Start()
		{
			if (m_playAnimation)
				m_creature.PlayAnimation((m_defeatType == DefeatType.Knockback || m_defeatType == DefeatType.Knockdown || m_defeatType == DefeatType.FlyingDefeat) ? "knockdown_die" : "die", true);
			// Navigation stays off for as long as the creature is dead, and End restores it.
			m_creature.SetEnableNavMeshAgent(false);
			// The packet carries the attacker, the position, the facing, the defeat type and the
			// exploration creature ID.
			m_creature.SendPacket(new DeadPacket(m_creature.NetID, m_attackerNetID, m_creature.Position, m_creature.RotationY, m_defeatType, m_creature.m_explorationCreatureID));
			// The recorder counts a creature not yet flagged dead.
			if (m_killRecording && Engine.Instance.CombatRecorder != null)
				Engine.Instance.CombatRecorder.OnDead(m_creature);
			m_creature.OnDie();
		}

		public void Update()
		{
		}

		public void End()
		{
			m_creature.SetEnableNavMeshAgent(true);
		}
	}
}
