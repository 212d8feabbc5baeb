/*
 * Knockback reaction state. Start turns the creature to the given angle, plays the knockback
 * animation, enables fall detection if the creature can fall and sends a DealResultPacket with
 * DefeatType.Knockback. Update finishes when the animation ends or turns the knockback into a
 * fall. Priority drops once the creature's state becomes cancelable.
 */
using System;
using Assets.Script.Engine;
using UnityEngine;

namespace CreatureStates
{
    public class KnockbackState : ICreatureState
    {
        private readonly CreatureScript m_creature;
        private readonly CreatureScript m_attacker;
        private readonly float          m_rotationY;
        private readonly bool           m_isLongRange;
        
        public KnockbackState(CreatureScript creature, CreatureScript attacker, float rotationY, bool isLongRange)
        {
            m_creature = creature;
            m_attacker = attacker;
            m_rotationY = rotationY;
            m_isLongRange = isLongRange;
        }

        public CreatureStateType    Type { get { return CreatureStateType.Knockback; } }

        public void Update()
        {
            if (m_creature.IsAnimationOver)
                Finished = true;

            m_creature.AnimationSpeed = m_creature.Stat.EtcSpeed.Float;

            // A detected fall ends knockback early; Fall receives the attacker's ParentNetID, or
            // Invalid with no attacker, and a facing turned 180 degrees.
            if(m_creature.CanFall() && m_creature.CheckFalling())
            {
                Finished = true;
                m_creature.Fall(m_attacker == null ? ServerLibrary.Packets.NetID.Invalid : m_attacker.ParentNetID, m_creature.Position, m_creature.RotationY+180);
            }
        }

        public int                  Priority
        {
            get
            {
                // 14 until StateCancelable turns true, then 4.
                return m_creature.StateCancelable ? 4 : 14;
            }
        }

        public bool                 Finished { get; private set; }

        public void Start()
        {
            m_creature.RotationY = m_rotationY;
            m_creature.PlayAnimation("knockback", true, m_creature.CanCancelKnockbackAfter, true, 0);

            if (m_creature.CanFall())
                m_creature.SetEnableFalling(true);

            SendPacket();

            
        }

        private void SendPacket()
        {
            var packet = new ServerLibrary.Packets.DealResultPacket(
                m_creature.NetID,
                m_creature.Position,
                m_creature.RotationY,
                DefeatType.Knockback,
                GroggyType.None,
                m_isLongRange,
                0,
                false,
                false,
                0,
                0);

            m_creature.SendPacket(packet);
        }

        public void End()
        {
            // Cleared whether or not Start enabled falling.
            m_creature.SetEnableFalling(false);
            m_creature.AnimationSpeed = 1;
        }


        public bool CanWarp { get { return false; } }
    }
}
