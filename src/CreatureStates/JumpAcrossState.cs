/*
 * Two jump states. JumpAcrossState moves a creature in a straight line to a given destination
 * during its jump animation, with the nav-mesh agent and avoidance off and animation speed taken
 * from EtcSpeed, and finishes when the animation ends. JumpState plays an in-place jump facing the
 * input direction and, when enableFall is set, can turn into a fall once falling is detected. Both
 * reset animation speed to 1 in End.
 */
using System;
using Assets.Script.Engine;
using UnityEngine;

namespace CreatureStates
{
    public class JumpAcrossState : ICreatureState
    {
        /// <summary>
        /// Seconds at the start of the clip before horizontal movement begins.
        /// </summary>
        private const float m_delay = 0.3f;
        private readonly CreatureScript m_creature;
        private readonly Vector3 m_destination;
        private bool m_finished;
        private float m_jumpTime;
        private float m_elpasedTime;
        private Vector3 m_startPosition;

        public JumpAcrossState(CreatureScript creature, Vector3 destination)
        {
            m_creature = creature;
            m_destination = destination;
        }

        public CreatureStateType Type { get { return CreatureStateType.Jump; } }

        public void Update()
        {
            m_elpasedTime += Assets.Script.Engine.Engine.Instance.DeltaTime;
            // Completion follows the animation, not elapsed time.
            if (m_creature.IsAnimationOver)
            {
                m_finished = true;
            }
            else
            {
                // Example: a 1.0 s clip at EtcSpeed 1 gives m_jumpTime 1.0 and animTime 0.7; at
                // elapsed 0.65, time is 0.35 and the lerp factor is 0.5, the midpoint.
                var time = m_elpasedTime - m_delay;
                var animTime = m_jumpTime - m_delay;

                if (time > 0f)
                {
                    // time/animTime reaches 1 at the end of the animation, so the creature lands
                    // on the destination; m_jumpTime is the clip length divided by the animation
                    // speed, so it matches the actual playback time.
                    m_creature.Position = Vector3.Lerp(m_startPosition, m_destination, time / animTime);
                }
            }
        }

        public int Priority { get { return 1; } }
        public bool Finished { get { return m_finished; } }

        public void Start()
        {
            m_startPosition = m_creature.Position;
            // Matches the EtcSpeed divisor that Jump uses for m_jumpTime.
            m_creature.AnimationSpeed = m_creature.Stat.EtcSpeed.Float;
            // Position is written directly each frame, so the nav-mesh agent is off during the
            // move and turned back on in End.
            m_creature.SetEnableNavMeshAgent(false);
            m_creature.EnableAvoidance(false);
            Jump();
        }

        private void Jump()
        {
            // Faces the destination from the start point, so Start must capture m_startPosition
            // before calling Jump.
            m_creature.RotationY = CommonMath.GetRotationY(m_startPosition, m_destination);
            m_creature.PlayAnimation("jump", true, 0, true, 0);
            m_jumpTime = m_creature.CurrentUnscaledAnimationLength / m_creature.Stat.EtcSpeed.Float;
        }

        public void End()
        {
            m_creature.SetEnableNavMeshAgent(true);
            m_creature.EnableAvoidance(true);
            m_creature.AnimationSpeed = 1;
        }

        public bool CanWarp { get { return false; } }
    }

    public class JumpState : ICreatureState
    {
        private readonly CreatureScript m_creature;
        private readonly bool   m_enableFall;
        private bool            m_finished;
        
        public JumpState(CreatureScript creature, bool enableFall)
        {
            m_creature = creature;
            m_enableFall = enableFall;
        }
        
        public CreatureStateType    Type { get { return CreatureStateType.Jump; } }
        public void         Update()
        {
            // Re-read every frame, so EtcSpeed changes apply mid-jump.
            m_creature.AnimationSpeed = m_creature.Stat.EtcSpeed.Float;

            if (m_creature.IsAnimationOver)
                m_finished = true;

            // A detected fall also finishes the state and hands over through Fall with no
            // attacker.
            if(m_enableFall && m_creature.CheckFalling())
            {
                m_finished = true;
                m_creature.Fall(ServerLibrary.Packets.NetID.Invalid, m_creature.Position, m_creature.RotationY);
            }
        }

        public int                  Priority { get { return 1; } }
        public bool                 Finished { get { return m_finished; } }

        public void Start()
        {
            // Falling detection is on only when enableFall is set; End turns it off again in that
            // case.
            m_creature.SetEnableFalling(m_enableFall);

            Jump();
        }
        
        private void Jump()
        {
            m_creature.RotationY = m_creature.InputRotationY;
            m_creature.PlayAnimation("jump", true, 0, true, 0);
        }

        public void End()
        {
            m_creature.AnimationSpeed = 1;

            if(m_enableFall)
                m_creature.SetEnableFalling(false);
        }


        public bool CanWarp { get { return false; } }
    }
}
