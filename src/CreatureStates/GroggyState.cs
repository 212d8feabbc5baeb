/*
 * Holds a creature groggy for a fixed time, either plain or ridable as chosen at construction. The
 * controlling client recomputes the time from the creature's GroggyTime and the attacker's bonus,
 * and a cancel roll can cut it to zero. Start sets GroggyType, plays the matching animation,
 * raises the combat recorder's groggy count, applies defenseless buffs, creates the effect and
 * sends the time. End reverses the type, speed, count and effect. When a ridable groggy runs out,
 * the creature dies.
 */
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;
using UnityEngine;

namespace CreatureStates
{
    public class GroggyState : ICreatureState
    {
        private const float GROGGY_CANCEL_TIME = 0.0f;

        protected readonly CreatureScript m_creature;
        private readonly CreatureScript m_attacker;
        private readonly float m_rotationY;
        private readonly GroggyType m_groggyType;
        private readonly bool m_isLongRange;
        protected float m_elapsedTime;
        protected float m_groggyTime;
        protected IEffectHandle m_groggyEffect;

        public GroggyState(CreatureScript creature, CreatureScript attacker, float rotationY, GroggyType groggyType, bool isLongRange, float groggyTime)
        {
            m_creature = creature;
            m_attacker = attacker;
            m_rotationY = rotationY;
            m_groggyType = groggyType;
            m_isLongRange = isLongRange;
            m_groggyTime = groggyTime;
        }

        public CreatureStateType Type
        {
            get { return CreatureStateType.Groggy; }
        }

        /// <summary>
        /// Ridable groggy uses its own priority value, and every other groggy type shares Groggy's
        /// value.
        /// </summary>
        public int Priority
        {
            get
            {
                if (m_groggyType == GroggyType.GroggyRidable)
                    return (int)StatePriority.GroggyRidable;
                else
                    return (int)StatePriority.Groggy;
            }
        }

        public bool Finished { get; private set; }

        public void Start()
        {
            if (m_creature.IsUnderMyControl)
            {
                m_groggyTime = m_creature.GroggyTime;
                if (!Util.IsNull(m_attacker))
                {
                    m_groggyTime = CommonMath.PercentValue(m_groggyTime, 100.0f + m_attacker.Stat.IncGroggyTimePercent.Float);

                    // A successful cancel sets the time to zero, so Update finishes the state on
                    // its first call.
                    if (CheckGroggyCancel())
                        m_groggyTime = 0f;

                    Util.ShowGroggyLog(m_creature.Name, m_creature.GroggyTime, m_groggyTime, m_attacker.Stat.IncGroggyTimePercent.Float);
                }
            }

            m_creature.GroggyType = m_groggyType;

            if (m_groggyType == GroggyType.GroggyRidable)
            {
                // Marks the creature as having entered ridable groggy. Nothing in this state
                // clears the flag.
                m_creature.WasGroggyRidableState = true;
                m_creature.PlayAnimation("groggy_ridable", true, 0.0f, true, 0.0f);
            }
            else
                m_creature.PlayAnimation("groggy", false, 0.0f, true, 0.0f);

            m_creature.RotationY = m_rotationY;

            Engine.Instance.CombatRecorder.GroggyCreatureCount++;

            // OptionBuff 적용
            m_creature.OptionBuffContainer.Apply(OptionBuff.ApplyCondition.Defenseless, m_attacker);
            m_creature.OptionBuffContainer.Apply(OptionBuff.ApplyCondition.GroggyDefeat, m_attacker);

            // Effect creation follows the GroggyType assignment because the prefab is looked up by
            // that type.
            CreateEffect();
            SendPacket();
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
            var packet = new DealResultPacket(m_creature.NetID, m_creature.Position, m_creature.RotationY, DefeatType.None, GroggyType.Groggy, m_isLongRange, m_groggyTime, false, false);
            m_creature.SendPacket(packet);
        }

        private void SendDefeatOnGroggyPacket()
        {
            var packet = new DefeatOnGroggyPacket(m_creature.NetID);
            m_creature.SendPacket(packet);
        }

        public void Update()
        {
            m_creature.AnimationSpeed = m_creature.Stat.EtcSpeed.Float;
            
            m_elapsedTime += Engine.Instance.DeltaTime;
            // The comparison is >=, so a zero time ends the state immediately. A ridable groggy
            // that runs out kills the creature with DefeatType.None and no attacker.
            if (m_elapsedTime >= m_groggyTime)
            {
                Finished = true;
                if (m_groggyType == GroggyType.GroggyRidable)
                    m_creature.Die(DefeatType.None, null, true, true, true);
            }

            Util.UpdateGroggyEffect(m_creature, m_groggyEffect);
        }

        public void End()
        {
            m_creature.GroggyType = GroggyType.None;
            m_creature.AnimationSpeed = 1.0f;
            Engine.Instance.CombatRecorder.GroggyCreatureCount--;
            DestroyEffect();
        }

        public bool CanWarp
        {
            get { return false; }
        }

        public bool IsRidable
        {
            get { return m_groggyType == GroggyType.GroggyRidable; }
        }

        /// <summary>
        /// Replays the matching groggy animation and sends a DefeatOnGroggyPacket. It leaves the
        /// timer and Finished unchanged.
        /// </summary>
        public void OnDefeat()
        {
            if (m_groggyType == GroggyType.GroggyRidable)
                m_creature.PlayAnimation("groggy_ridable", true, 0, true, 0);
            else
                m_creature.PlayAnimation("groggy", true, 0.0f, true, 0.0f);

            SendDefeatOnGroggyPacket();
        }
    }
}
