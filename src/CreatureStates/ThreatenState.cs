/*
 * Plays the "threaten" animation and sends a ThreatenPacket on start. It scales animation speed by
 * EtcSpeed while running, finishes when the animation is over, and resets the speed to 1 on End.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;

namespace CreatureStates
{
	public class ThreatenState : ICreatureState
	{
		private readonly CreatureScript m_creature;
		public ThreatenState(CreatureScript creature)
		{
			m_creature = creature;
		}
		public CreatureStateType Type { get { return CreatureStateType.Threaten; } }
		public int Priority { get { return 3; } }
		/// <summary>
		/// There is no stored flag here; finishing is read straight from the creature's animation,
		/// so it follows whatever animation is currently playing.
		/// </summary>
		public bool Finished { get { return m_creature.IsAnimationOver; } }
		public void Start()
		{
			PlayAnimation();
			SendPacket();
		}
		private void PlayAnimation()
		{
			m_creature.PlayAnimation("threaten");
		}
		private void SendPacket()
		{
			var spreatenPacket = new ThreatenPacket(m_creature.NetID, m_creature.Position, m_creature.RotationY, 0);
			m_creature.SendPacket(spreatenPacket);
		}
		public void Update()
		{
			m_creature.AnimationSpeed = m_creature.Stat.EtcSpeed.Float;
		}
		public void End()
		{
			m_creature.AnimationSpeed = 1f;
		}
		public bool CanWarp { get { return false; } }
	}
}
