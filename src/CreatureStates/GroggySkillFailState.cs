/*
 * Plays groggy_skill_fail once and sends a GroggySkillFailPacket with the creature's position and
 * rotation. Finished becomes true when the animation is over, and End resets the animation speed
 * to 1.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

namespace CreatureStates
{
    public class GroggySkillFailState : ICreatureState
    {
        private readonly CreatureScript m_creature;

        public GroggySkillFailState(CreatureScript creature)
        {
            m_creature = creature;
        }

        public CreatureStateType Type
        {
            get { return CreatureStateType.GroggySkillFail; }
        }

        public void Update()
        {
            // Finished is set here and never cleared, so it stays true once the animation ends.
            if (m_creature.IsAnimationOver)
                Finished = true;
        }

        public int Priority
        {
            get { return (int)StatePriority.GroggySkillFail; }
        }

        public bool Finished { get; private set; }

        public void Start()
        {
            PlayAnimation();
            SendPacket();
        }

        private void SendPacket()
        {
            var packet = new GroggySkillFailPacket(m_creature.NetID, m_creature.Position, m_creature.RotationY);
            m_creature.SendPacket(packet);
        }

        public void End()
        {
            m_creature.AnimationSpeed = 1.0f;
        }

        private void PlayAnimation()
        {
            m_creature.PlayAnimation("groggy_skill_fail", true, 0.0f, true, 0.0f);
        }

        public bool CanWarp
        {
            get { return false; }
        }
    }
}
