/*
 * Knockdown state driven by a small phase machine. Start turns the creature, lays its collider
 * along Z, enables fall detection when possible, plays knockdown_start and, on the controlling
 * side, rolls an immediate stand-up and extends ground time, then applies Defenseless option buffs
 * and sends a DealResultPacket. Update moves from Start through LoopForPC (Friend only) and Loop
 * to End, or straight to End when standing immediately, and finishes when knockdown_end is over.
 * Priority is recomputed every Update. End restores collider axis, fall detection, animation
 * speed, the lay-down flag and, for monsters, avoidance.
 */
using System;
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using UnityEngine;

namespace CreatureStates
{
    public class KnockdownState : ICreatureState
    {
        /// <summary>
        /// Phase order: Start, then LoopForPC for Friend, then Loop, then End; Start can skip
        /// straight to End.
        /// </summary>
        private enum Phase
        {
            Start,
            Loop,
            LoopForPC,
            End,
        }

        private readonly CreatureScript m_creature;
        private readonly CreatureScript m_attacker;
        private readonly float          m_rotationY;
        /// <summary>
        /// Mutable because Start adds attacker and random extra seconds to the given value.
        /// </summary>
        private          float          m_groundTime;
        private readonly bool           m_isLongRange;
        /// <summary>
        /// Replaced by a roll in Start on the controlling side; other sides keep the constructor
        /// value.
        /// </summary>
        private          bool           m_standImmediate;

        private Phase       m_phase;
        private bool        m_finished;
        /// <summary>
        /// Starts at KnockdownGroggydown and is replaced each Update by GetStatePriority.
        /// </summary>
        private StatePriority m_statePriority;

        private float m_elapsedGroundTime;
        private float m_knockdownDistance;

        public KnockdownState(CreatureScript creature, CreatureScript attacker, float rotationY, float groundTime, bool isLongRange, bool standImmediate, float knockdownDistance)
        {
            m_creature = creature;
            m_attacker = attacker;
            m_rotationY = rotationY;
            m_groundTime = groundTime;
            m_isLongRange = isLongRange;
            m_standImmediate = standImmediate;
            m_phase = Phase.Start;
            m_statePriority = StatePriority.KnockdownGroggydown;
            m_knockdownDistance = knockdownDistance;
        }

        public CreatureStateType Type { get { return CreatureStateType.Knockdown; } }

        public void Start()
        {
            // knockdown 중에는 피해자(?)의 AI를 정지시킨다
            if (m_creature.CreatureType == CreatureType.Monster)
            {
                m_creature.EnableAvoidance(false);
            }

            m_creature.RotationY = m_rotationY;
            // The collider lies along Z while the creature is down; End returns it to Y.
            m_creature.ChangeColliderDirection(ColliderDirection.Z);

            if (m_creature.CanFall())
                m_creature.SetEnableFalling(true);

            // knockdown 시작에 대한 후처리 추가 구현
            m_creature.OnKnockdownStart();

            m_creature.PlayAnimation("knockdown_start", true, 0, true, 0);

            if (m_creature.IsUnderMyControl)
            {
                // A successful roll skips the lying loop and goes straight to knockdown_end.
                m_standImmediate = Util.RandomSuccess((int)m_creature.Stat.KnockdownStandImmediatePercent.Raw);

                if (m_attacker != null)
                {
                    // The attacker's stat, capped at 10 seconds, is added to the given ground
                    // time.
                    m_groundTime += Mathf.Min(m_attacker.Stat.IncKnockdownTime.Float, 10.0f);
                }

                if (CreatureTypeHelper.IsEnemyType(m_creature.CreatureType))
                {
                    // Example: given 2 s, attacker IncKnockdownTime 15 (capped at 10) and enemy
                    // jitter 0.4 give 12.4 s.
                    m_groundTime += Assets.Script.Engine.Engine.Instance.RandomRange(0, 1.0f);
                }
                else if (m_creature.CreatureType == CreatureType.Friend)
                {
                    m_groundTime += Assets.Script.Engine.Engine.Instance.RandomRange(0, 0.5f);
                }
            }

            m_creature.OptionBuffContainer.Apply(OptionBuff.ApplyCondition.Defenseless, m_attacker, 0, true);

            // Sent after the rolls so the packet carries the final ground time and stand-up flag.
            SendPacket();
        }

        public void Update()
        {
            // Evaluated before the phase switch, so a phase change made below shows in Priority
            // only from the next Update.
            m_statePriority = GetStatePriority();

            m_creature.AnimationSpeed = m_creature.Stat.EtcSpeed.Float;

            switch (m_phase)
            {
                case Phase.Start:
                    if (m_creature.CreatureType == CreatureType.Friend)
                    {
                        // Friends slide backward, opposite to m_rotationY, spreading
                        // knockdownDistance over the clip length; for example distance 3 over a
                        // 1.5 s clip moves 2 units per second.
                        Vector3 rotVec = Quaternion.Euler(0, m_rotationY, 0) * Vector3.back;
                        Vector3 movDist = (m_knockdownDistance / m_creature.CurrentAnimationLength) * rotVec.normalized * Assets.Script.Engine.Engine.Instance.DeltaTime;

                        m_creature.Push(new Vector2(movDist.x, movDist.z));
                    }

                    if (m_creature.IsAnimationOver)
                    {
                        // 연속으로 자연스럽게 날리는 모션을 위해 Start끝났을 때 낙하 체크를 중지한다
                        m_creature.SetEnableFalling(false);

                        // The knockdown command skill is enabled as the start clip ends, only if
                        // the creature allows it.
                        if (m_creature.IsKnockdownCommandSkillEnabled)
                            m_creature.SetEnableCommandSkill(CommandSkillType.Knockdown);

                        if (m_standImmediate)
                        {
                            MoveToEndPhase();
                        }
                        else
                        {
                            if (m_creature.CreatureType == CreatureType.Friend)
                            {
                                m_phase = Phase.LoopForPC;
                                m_creature.PlayAnimation("knockdown_01", true, 0, true, 0);
                            }
                            else
                            {
                                m_phase = Phase.Loop;
                                m_creature.PlayAnimation("knockdown_loop", true, 0, true, 0);
                            }
                            // Set only when a loop is entered; an immediate stand-up never sets
                            // it, and End clears it.
                            m_creature.IsLayDown = true;
                        }
                    }
                    else if (m_creature.CanFall() && m_creature.CheckFalling())
                    {
                        m_finished = true;
                        m_creature.Fall(m_attacker == null ? ServerLibrary.Packets.NetID.Invalid : m_attacker.ParentNetID, m_creature.Position, m_creature.RotationY + 180);
                    }
                    break;
                case Phase.LoopForPC:
                    if (m_creature.IsAnimationOver)
                    {
                        m_phase = Phase.Loop;
                        m_creature.PlayAnimation("knockdown_loop", true, 0, true, 0);
                    }
                    break;
                case Phase.Loop:
                    CheckingEndLoop();
                    break;
                case Phase.End:
                    if (m_creature.IsAnimationOver)
                    {
                        m_finished = true;
                    }
                    break;
            }
        }

        private void CheckingEndLoop()
        {
            // Ground time is counted only in Loop, so the LoopForPC clip adds time before counting
            // begins.
            m_elapsedGroundTime += Assets.Script.Engine.Engine.Instance.DeltaTime;

            if (m_elapsedGroundTime > m_groundTime)
            {
                MoveToEndPhase();
            }
        }

        private StatePriority GetStatePriority()
        {
            // Cancelability overrides the phase.
            if (m_creature.StateCancelable)
                return StatePriority.StateCancelable;
            // knockdown_end 부터 취소 가능
            if (m_phase == Phase.End)
                return StatePriority.GuardDefeat;
            // 취소 불가능
            return StatePriority.KnockdownGroggydown;
        }

        private void MoveToEndPhase()
        {
            m_phase = Phase.End;
            // OnKnockdownEnd runs as the stand-up clip begins, not when the state ends.
            m_creature.PlayAnimation("knockdown_end", true, m_creature.CanCancelKnockdownEndAfter, true, 0);

            // knockdown 종료에 대한 후처리 추가 구현
            m_creature.OnKnockdownEnd();

        }

        public int Priority { get { return (int)m_statePriority; } }
        public bool Finished { get { return m_finished; } }

        private void SendPacket()
        {
            var packet = new ServerLibrary.Packets.DealResultPacket(
                m_creature.NetID,
                m_creature.Position,
                m_creature.RotationY,
                DefeatType.Knockdown,
                GroggyType.None,
                m_isLongRange,
                m_groundTime,
                m_standImmediate,
                false,
                m_knockdownDistance,
                0);

            m_creature.SendPacket(packet);
        }

        public void End()
        {
            // knockdown에서 완전히 일어나면 피해자의 AI를 다시가동시킨다
            if (m_creature.CreatureType == CreatureType.Monster)
            {
                m_creature.EnableAvoidance(true);
            }

            m_creature.ChangeColliderDirection(ColliderDirection.Y);
            m_creature.SetEnableFalling(false);
            m_creature.AnimationSpeed = 1;
            m_creature.IsLayDown = false;
        }

        public bool CanWarp { get { return false; } }
    }
}
