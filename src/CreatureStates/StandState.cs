/*
 * The idle state. Start plays the stand animation and sends a StandPacket. Finished is always
 * false, so it ends only when another state replaces it. Update scales the animation speed by
 * EtcSpeed each frame, and End puts it back to 1 so the next state does not inherit the scaling.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;

namespace CreatureStates
{
	/// <summary>
	/// The default state: standing idle. It never finishes, so any other state replaces it.
	/// </summary>
	public class StandState : ICreatureState
	{
		private readonly CreatureScript m_creature;

		public StandState(CreatureScript creature)
		{
			m_creature = creature;
		}

		public CreatureStateType Type { get { return CreatureStateType.Stand; } }
		public int Priority { get { return (int)StatePriority.Normal; } }
		public bool Finished { get { return false; } }
		public bool CanWarp { get { return true; } }

		public void Start()
		{
			m_creature.PlayAnimation("stand", false);
			m_creature.SendPacket(new StandPacket { NetID = m_creature.NetID, Position = m_creature.Position, RotationY = m_creature.RotationY });
		}

		public void Update()
		{
			m_creature.AnimationSpeed = m_creature.Stat.EtcSpeed.Float;
		}

		public void End()
		{
			m_creature.AnimationSpeed = 1f;
		}
	}
}
