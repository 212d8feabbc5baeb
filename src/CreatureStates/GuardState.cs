/*
 * Holds the guard pose until Release sets Finished. Start tells the server with a GuardStartPacket
 * holding the current position and facing. End sends a StandPacket, so others see the guard drop
 * whether Release or a replacing state ended it. Update does nothing.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;

namespace CreatureStates
{
	/// <summary>
	/// Holding the guard up: hits that can be blocked are blocked until Release.
	/// </summary>
	public class GuardState : ICreatureState
	{
		private readonly CreatureScript m_creature;

		public GuardState(CreatureScript creature)
		{
			m_creature = creature;
		}

		public CreatureStateType Type { get { return CreatureStateType.Guard; } }
		public int Priority { get { return (int)StatePriority.Guard; } }
		public bool Finished { get; private set; }
		public bool CanWarp { get { return true; } }

		/// <summary>
		/// Only raises the flag: End and its StandPacket run when whatever drives the states sees
		/// Finished.
		/// </summary>
		public void Release()
		{
			Finished = true;
		}

		public void Start()
		{
			m_creature.PlayAnimation("guard", false);
			m_creature.SendPacket(new GuardStartPacket { NetID = m_creature.NetID, Position = m_creature.Position, RotationY = m_creature.RotationY });
		}

		public void Update()
		{
		}

		public void End()
		{
			m_creature.SendPacket(new StandPacket { NetID = m_creature.NetID, Position = m_creature.Position, RotationY = m_creature.RotationY });
		}
	}
}
