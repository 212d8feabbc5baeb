/*
 * Creature state for being thrown into the air. Start plays the fall animation, pauses AI and
 * avoidance, records the starting height, picks random spin rates and sends an InTheAirPacket.
 * Each Update spins the creature, raises or lowers it through a nav-mesh-agent offset, and
 * finishes once lifeTime has elapsed; on the controlling side it then resolves groggy, deals the
 * result and forces the next state. End restores AI and avoidance, clears the offset, puts the
 * creature back at the recorded height through GetValidPosition and keeps only its yaw. OnHit and
 * Finish let outside code react to a hit while airborne.
 */
using System;
using Assets.Script.Engine;
using UnityEngine;

namespace CreatureStates
{
    public class InTheAirState : ICreatureState
    {
        /// <summary>
        /// Height timeline in seconds: no lift for StartDelay, rise over UpTime, hold, then descend
        /// during the last DownTime of the lifetime.
        /// </summary>
        private const float StartDelay = 0.5f;
        private const float UpTime = 1.0f;
        private const float DownTime = 0.2f;

        private float                   m_elapsedTime;
        private readonly float          m_lifeTime;
        private readonly CreatureScript m_creature;
        private readonly CreatureScript m_attacker;
        private readonly float          m_heightOffset;
        private readonly DefeatType     m_defeatType;
        private readonly GroggyType     m_groggyType;
        /// <summary>
        /// Y position captured in Start; End restores it so the lift offset does not leave the
        /// creature floating.
        /// </summary>
        private float m_originalY;
        private float m_yOffset;
        /// <summary>
        /// Spin rates in degrees per second, each drawn between -500 and 500 in Start.
        /// </summary>
        private float m_rotateRandomY;
        private float m_rotateRandomZ;

        public InTheAirState(CreatureScript creature, CreatureScript attacker, float lifeTime, float heightOffset, DefeatType defeatType, GroggyType groggyType)
        {
            m_creature = creature;
            m_attacker = attacker;
            m_lifeTime = lifeTime;
            m_heightOffset = heightOffset;
            m_defeatType = defeatType;
            m_groggyType = groggyType;
        }

        public CreatureStateType    Type { get { return CreatureStateType.InTheAir; } }
        public int                  Priority { get { return 24; } }
        public bool                 Finished { get; private set; }
        public bool                 CanWarp { get { return true; } }

        public void Start()
        {
            m_creature.PlayAnimation("fall", true, 0, true, 0);
            m_creature.PauseAI(true);
            m_creature.EnableAvoidance(false);
            m_originalY = m_creature.Position.y;
            m_rotateRandomY = UnityEngine.Random.Range(-500f, 500f);
            m_rotateRandomZ = UnityEngine.Random.Range(-500f, 500f);
            SendPacket();
        }

        public void Update()
        {
            if (Finished)
                return;

            m_elapsedTime += Assets.Script.Engine.Engine.Instance.DeltaTime;

            // 회전 
            Vector3 eulerAngle = m_creature.Transform.eulerAngles;
            // 도로 x y 는 사람이 풍차 돌리는것같아 회전에 변화 줌.
            // y축기준회전.
            eulerAngle.y += m_rotateRandomY * Assets.Script.Engine.Engine.Instance.DeltaTime;
            // The value named for Z is added to the X angle, so the creature tumbles on yaw and
            // pitch.
            eulerAngle.x += m_rotateRandomZ * Assets.Script.Engine.Engine.Instance.DeltaTime;
            m_creature.Transform.eulerAngles = eulerAngle;
            
            ChangeHeight();
            
            if (m_elapsedTime >= m_lifeTime)
            {
                // The early return at the top of Update relies on this flag, so the result below
                // is dealt only once.
                Finished = true;

                // Only the side that controls the creature resolves groggy and deals the final
                // result; other sides just mark the state finished.
                if (m_creature.IsUnderMyControl)
                {
                    GroggyType groggyType = m_creature.CheckGroggyOccur(m_attacker, AttackTable.AttackPriority.Skill, m_groggyType);
                    m_creature.OnDealResult(m_creature.RotationY, m_defeatType, groggyType, true, m_attacker, 0, 0, false, 0, false, false, 0, 0);
                    m_creature.ForceNextState(false);
                }
            }
            // 공중에 있을 때 무적이면 종료
            if (  m_creature.IsUnderMyControl
                &&m_creature.IsInvincible )
            {
                Finished = true;
            }
        }

        private void ChangeHeight()
        {
            // A zero or negative offset means no lift at all, so only the spin and the timed
            // finish happen.
            if (m_heightOffset < float.Epsilon)
                return;

            if (m_elapsedTime < StartDelay)
                return;

            if (m_elapsedTime < StartDelay + UpTime)
            {
                // Example: heightOffset 2 at elapsed 1.0 gives t = 0.5 and an offset of 1 during
                // the rise.
                float t = (m_elapsedTime - StartDelay) / UpTime;
                float offset = m_heightOffset * t;
                m_yOffset = offset;
                m_creature.SetNavMeshAgentOffset(m_yOffset);
            }
            else if(m_elapsedTime < m_lifeTime - DownTime)
            {
                // Holds the peak reached during the rise, re-applied every frame.
                m_creature.SetNavMeshAgentOffset(m_yOffset);
            }
            else
            {
                // t runs from 0 to 1 over the final DownTime; for example lifeTime 2 and elapsed
                // 1.9 give t = 0.5 and offset heightOffset * 0.5.
                float t = (m_elapsedTime - m_lifeTime + DownTime) / DownTime;
                float offset = m_heightOffset * (1 - t);

                // Only lowers: if the rise was cut short because lifeTime is below StartDelay +
                // UpTime + DownTime, the current offset is kept until the descent curve drops
                // beneath it.
                if (offset < m_yOffset)
                {
                    m_yOffset = offset;
                    m_creature.SetNavMeshAgentOffset(m_yOffset);
                }

                // 캐릭터 밀기
                m_creature.Push(-3.5f * m_creature.ToCenter * Assets.Script.Engine.Engine.Instance.DeltaTime);
            }
        }

        public void End()
        {
            m_creature.PauseAI(false);
            m_creature.EnableAvoidance(true);

            m_creature.SetNavMeshAgentOffset(0);
            Vector3 pos = m_creature.Transform.position;
            // The height from Start replaces the current y before GetValidPosition, and the tumble
            // rotation is replaced by yaw alone.
            m_creature.Transform.position = m_creature.GetValidPosition(new Vector3(pos.x, m_originalY, pos.z));
            m_creature.Transform.rotation = Quaternion.Euler(0, m_creature.RotationY, 0);
        }

        private void SendPacket()
        {
            // Sends lifetime, attacker and height offset so other sides can play the same airborne
            // state; m_attacker is dereferenced here and in Update, so this state needs an
            // attacker.
            var packet = new ServerLibrary.Packets.InTheAirPacket(
                m_creature.NetID,
                m_creature.Position,
                m_creature.RotationY,
                m_lifeTime,
                m_attacker.NetID,
                m_heightOffset);

            m_creature.SendPacket(packet);
        }


        //v.01.00.50 - 공중에 있을때 피격 접수 : 20140217
        public void OnHit()
        {
            m_creature.PlayAnimation("knockdown_start", false, 0, true, 0);//바로 Lay 시키기 위함.
        }

        //v.01.00.50 - 공중에 있을때 피격 접수 : 20140217
        public void Finish()
        {
            // Ends the state without dealing a result, unlike the timed finish in Update.
            Finished = true;
        }        
    }
}
