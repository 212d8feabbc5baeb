/*
 * Knocks a creature down for a timed period. Start turns the creature to the given rotation, lays
 * its collider along Z, may enable falling, applies defenseless buffs, sends the down time and
 * push distance, and creates the groggy effect. Update walks through Start, then LoopForPC for
 * players only, then Loop until the down time elapses, then End for the get-up animation. The
 * controlling client derives the down time from GroggyDownGroundTime, the attacker's bonus, a
 * random offset and a cancel roll. End undoes Start's collider, avoidance, falling and lay-down
 * changes and the groggy counter.
 */
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;
using UnityEngine;

namespace CreatureStates
{
    public class GroggyDownState : ICreatureState
    {
        private enum State
        {
            Start,
            Loop,
            LoopForPC,
            End
        }

        private const float GROGGY_CANCEL_TIME = 0.0f;

        private readonly CreatureScript m_creature;
        private readonly CreatureScript m_attacker;
        private readonly float m_rotationY;
        private readonly bool m_isLongRange;

        private State m_state;
        /// <summary>
        /// Every assignment here sets KnockdownGroggydown, so Priority stays at that value
        /// throughout.
        /// </summary>
        private StatePriority m_statePriority;
        private float m_downTime;
        /// <summary>
        /// Advances only in Loop and through IncreaseGroundTime. The loop ends once this value
        /// reaches m_downTime.
        /// </summary>
        private float m_elapsedDownTime;
        protected float m_elapsedTime;

        private float m_groggydownDistance;
        protected IEffectHandle m_groggyEffect;

        public GroggyDownState(CreatureScript creature, CreatureScript attacker, float rotationY, bool isLongRange, float downTime, float groggydownDistance)
        {
            m_statePriority = StatePriority.KnockdownGroggydown;
            m_creature = creature;
            m_attacker = attacker;
            m_rotationY = rotationY;
            m_isLongRange = isLongRange;
            m_downTime = downTime;
            m_groggydownDistance = groggydownDistance;
        }

        public CreatureStateType Type
        {
            get { return CreatureStateType.GroggyDown; }
        }

        public int Priority
        {
            get { return (int)m_statePriority; }
        }

        public bool Finished { get; private set; }

        public void Start()
        {
            m_creature.RotationY = m_rotationY;

            // Only plain monsters drop avoidance while down. End turns it back on for the same
            // creature type.
            if (m_creature.CreatureType == CreatureType.Monster)
                m_creature.EnableAvoidance(false);

            StartStartState();

            m_creature.ChangeColliderDirection(ColliderDirection.Z);

            if (m_creature.CanFall())
                m_creature.SetEnableFalling(true);

            if (m_creature.IsUnderMyControl)
            {
                // Example of the controller's down time: a base of 3, a bonus that RateFloat turns
                // into 0.6, and a random draw of -0.2 give 3.4.
                m_downTime = m_creature.GroggyDownGroundTime;
                if (!Util.IsNull(m_attacker))
                {
                    m_downTime += m_attacker.Stat.IncGroggyDownTimePercent.RateFloat(m_downTime);

                    float random = Engine.Instance.RandomRange(-0.5f, 0.5f);
                    m_downTime += random;

                    // On a successful cancel roll, the down time drops to zero and the state jumps
                    // straight to End. This replaces the Start state set just above, so the
                    // creature plays groggy_down_end without ever lying in the loop.
                    if (CheckGroggyCancel())
                    {
                        m_downTime = 0f;
                        StartEndState();
                    }

                    Util.ShowGroggyDownLog(m_creature.Name, m_creature.GroggyDownGroundTime, m_downTime, m_attacker.Stat.IncGroggyDownTimePercent.Float, random);
                }
            }

            // Balanced by the decrement in End.
            Engine.Instance.CombatRecorder.GroggyCreatureCount++;

            // OptionBuff 적용
            m_creature.OptionBuffContainer.Apply(OptionBuff.ApplyCondition.Defenseless, m_attacker);
            m_creature.OptionBuffContainer.Apply(OptionBuff.ApplyCondition.GroggyDownDefeat, m_attacker);

            // The packet carries the final m_downTime, which is zero after a cancel, and the push
            // distance.
            SendPacket();
            CreateEffect();
        }

        private bool CheckGroggyCancel()
        {
            return Util.RandomSuccessMan(m_creature.Stat.GroggyCancelPercent.Raw);
        }

        private void CreateEffect()
        {
            DestroyEffect();

            var effectObject = Engine.Instance.DataManager.GetGroggyEffectPrefab(m_creature.GroggyType);
            m_groggyEffect = Util.CreateGroggyEffect(m_creature, effectObject);
        }

        private void DestroyEffect()
        {
            if (m_groggyEffect == null)
                return;

            m_groggyEffect.Destroy(false);
            m_groggyEffect = null;
        }

        private void SendPacket()
        {
            DealResultPacket packet;
            var distance = m_groggydownDistance;
                
            packet = new DealResultPacket(m_creature.NetID, m_creature.Position, m_creature.RotationY, DefeatType.None, GroggyType.GroggyDown, m_isLongRange, m_downTime, false, false, 0, distance);
            m_creature.SendPacket(packet);
        }

        public void Update()
        {
            if (Finished)
                return;

            m_elapsedTime += Engine.Instance.DeltaTime;
            m_creature.AnimationSpeed = m_creature.Stat.EtcSpeed.Float;

            switch (m_state)
            {
                case State.Start:
                    // Only players are pushed here. The push runs along the backward direction of
                    // m_rotationY, at the distance divided by the current animation length, so
                    // over the whole animation the player travels about m_groggydownDistance. With
                    // a distance of 3, an animation length of 1.5 and a frame of 0.02, each frame
                    // pushes 0.04.
                    if (m_creature.CreatureType == CreatureType.Player)
                    {
                        //  넉다운 출력은 Start 시에만 처리됨. Loop에서는 땅을 밀어낼 일이 없음.
                        var back = Quaternion.AngleAxis(m_rotationY, Vector3.up) * Vector3.back;
                        var velocity = (m_groggydownDistance / m_creature.CurrentAnimationLength) * back.normalized * Engine.Instance.DeltaTime;
                        m_creature.Push(new Vector2(velocity.x, velocity.z));
                    }
                    
                    // A fall finishes the state and reports the attacker's ParentNetID, or
                    // NetID.Invalid when there is no attacker, with the creature turned by 180
                    // degrees. The animation check below still runs in the same frame.
                    if (m_creature.CanFall() && m_creature.CheckFalling())
                    {
                        Finished = true;
                        var lastAttackerNetId = NetID.Invalid;
                        if (m_attacker != null)
                            lastAttackerNetId = m_attacker.ParentNetID;
                        m_creature.Fall(lastAttackerNetId, m_creature.Position, m_creature.RotationY + 180f);
                    }

                    // Players pass through groggy_down_01 in LoopForPC before the shared loop.
                    // Other creatures go straight to Loop.
                    if (m_creature.IsAnimationOver)
                    {
                        if (m_creature.CreatureType == CreatureType.Player)
                            StartLoopState(true);
                        else
                            StartLoopState(false);
                    }
                    break;
                case State.LoopForPC:
                    if (m_creature.IsAnimationOver)
                        StartLoopState(false);
                    break;
                case State.Loop:
                    CheckingEndLoop();
                    break;
                case State.End:
                    if (m_creature.IsAnimationOver)
                        Finished = true;
                    break;
            }

            Util.UpdateGroggyEffect(m_creature, m_groggyEffect);
        }

        /// <summary>
        /// The check runs before this frame's time is added, so the get-up starts one update after
        /// the elapsed time reaches m_downTime. A down time of zero ends on the first Loop update.
        /// </summary>
        private void CheckingEndLoop()
        {
            if (m_elapsedDownTime >= m_downTime)
                StartEndState();

            m_elapsedDownTime += Engine.Instance.DeltaTime;
        }

        private void StartStartState()
        {
            m_state = State.Start;
            m_creature.GroggyType = GroggyType.GroggyDown;
            m_creature.PlayAnimation("groggy_down", true, 0.0f, true, 0.0f);
        }

        /// <summary>
        /// Lying down disables falling and sets IsLayDown, which End clears.
        /// </summary>
        private void StartLoopState(bool isLoopForPC)
        {
            m_statePriority = StatePriority.KnockdownGroggydown;
            m_creature.SetEnableFalling(false);
            m_creature.IsLayDown = true;

            if (isLoopForPC)
            {
                m_state = State.LoopForPC;
                m_creature.PlayAnimation("groggy_down_01", true, 0.0f, true, 0.0f);
            }
            else
            {
                m_state = State.Loop;
                m_creature.PlayAnimation("groggy_down_loop", true, 0.0f, true, 0.0f);
            }
        }

        private void StartEndState()
        {
            m_statePriority = StatePriority.KnockdownGroggydown;
            m_state = State.End;
            m_creature.GroggyType = GroggyType.None;
            m_creature.PlayAnimation("groggy_down_end", true, 0.0f, true, 0.0f);
        }

        /// <summary>
        /// Restores what Start changed: avoidance for monsters, the Y collider, falling off,
        /// GroggyType None, normal animation speed, the groggy counter and the effect.
        /// </summary>
        public void End()
        {
            if (m_creature.CreatureType == CreatureType.Monster)
                m_creature.EnableAvoidance(true);

            m_creature.ChangeColliderDirection(ColliderDirection.Y);
            m_creature.SetEnableFalling(false);
            m_creature.GroggyType = GroggyType.None;
            m_creature.AnimationSpeed = 1.0f;
            Engine.Instance.CombatRecorder.GroggyCreatureCount--;
            DestroyEffect();
            m_creature.IsLayDown = false;
        }

        public bool CanWarp
        {
            get { return false; }
        }

        /// <summary>
        /// Adding to the elapsed ground time shortens what remains. With m_downTime 3 and 2 already
        /// elapsed, adding 1.5 makes the next Loop update start the get-up.
        /// </summary>
        public void IncreaseGroundTime(float time)
        {
            m_elapsedDownTime += time;
        }
    }
}
