/*
 * Plays guard_defeat facing the given rotation and sends a DealResultPacket marked GuardDefeat
 * with no groggy type and zero time. The state counts as finished whenever the animation reports
 * over. Animation speed follows EtcSpeed until End resets it to 1.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;

namespace CreatureStates
{
    public class GuardDefeatState : ICreatureState
    {
        private readonly CreatureScript m_creature;
        private readonly float m_rotationY;
        private readonly bool m_isLongRange;

        public GuardDefeatState(CreatureScript creature, float rotationY, bool isLongRange)
        {
            m_creature = creature;
            m_rotationY = rotationY;
            m_isLongRange = isLongRange;
        }

        public CreatureStateType Type
        {
            get { return CreatureStateType.GuardDefeat; }
        }

        public void Update()
        {
            m_creature.AnimationSpeed = m_creature.Stat.EtcSpeed.Float;
        }

        public int Priority
        {
            get { return (int)StatePriority.GuardDefeat; }
        }

        /// <summary>
        /// Computed from the animation on each read, with no stored flag.
        /// </summary>
        public bool Finished
        {
            get { return m_creature.IsAnimationOver; }
        }

        public void Start()
        {
            m_creature.RotationY = m_rotationY;
            m_creature.PlayAnimation("guard_defeat", true, 0.0f, true, 0.0f);

            SendPacket();
        }

        private void SendPacket()
        {
            var packet = new DealResultPacket(m_creature.NetID, m_creature.Position, m_creature.RotationY, DefeatType.GuardDefeat, GroggyType.None, m_isLongRange, 0.0f, false, false);
            m_creature.SendPacket(packet);
        }

        public void End()
        {
            m_creature.AnimationSpeed = 1.0f;
        }

        public bool CanWarp
        {
            get { return false; }
        }
    }
}
