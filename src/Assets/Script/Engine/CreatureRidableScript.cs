/*
 * Makes a creature a mount for the local player. Its inspector settings control stats, HP drain,
 * camera zoom and on-ride events. OnPlayerGotRidden copies scaled player stats onto the mount and
 * sets the phase to GettingOn. Setting IsRiderOn to true moves it to GetOn, the next Update moves
 * it to Riding, and OnPlayerGotUnridden sets GetOff. The attack and hit callbacks clear m_isHit,
 * OnHitSucess sets it, and only a landed hit drains mount HP on the end callback. When a drain
 * would empty HP, or the creature dies, Update unrides the rider and stops for good.
 */
using System;
using System.Collections.Generic;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.Engine
{
    public class CreatureRidableScript : MonoBehaviour, IEventReceiverContainer
    {
        public CreatureDefeatAction m_defeatAction;
        public string m_bone;
        public float m_rideWaitTimeSec;
        public int m_skillIndex1;
        public int m_skillIndex2;

        public float m_offenceRate = 1f;
        public float m_hpRate = 0.1f;

        /// <summary>
        /// Fractions of the mount's max HP removed after a landed normal attack, skill 1 or skill
        /// 2.
        /// </summary>
        public float m_hpDereaseRateOnNormalAttack = 0.03f;
        public float m_hpDereaseRateOnSkill1 = 0.2f;
        public float m_hpDereaseRateOnSkill2 = 0.25f;

        public bool m_zoom;
        public float m_zoomDistance;
        public float m_zoomFov;
        public float m_zoomSpeed;
        /// <summary>
        /// Activated by ActivateOnRideEvent and exposed under the key "Ride" to the event receiver
        /// container.
        /// </summary>
        public EventReceiveSocket[] m_onRideReceiveSockets;

        private CreatureScript m_creature;
        private bool m_isRiderOn;
        private Phase m_phase;
        /// <summary>
        /// Set by DecreaseHp instead of letting HP reach zero; Update then unrides the rider.
        /// </summary>
        private bool m_reserveToUnride;
        /// <summary>
        /// Once set by Update, nothing in this class clears it, so the mount stops updating for
        /// good.
        /// </summary>
        private bool m_disalbed;
        private bool m_isHit;

        private enum Phase
        {
            Idle,
            GettingOn,
            GetOn,
            Riding,
            GetOff,
            Expired
        }

        public bool IsRiderOn
        {
            get { return m_isRiderOn; }
            // Setting true jumps the phase to GetOn; setting false leaves the phase unchanged.
            set
            {
                m_isRiderOn = value;

                if (value)
                {
                    m_phase = Phase.GetOn;
                }
            }
        }

        public CreatureScript Rider { get; set; }

        public Vector3 SaddlePosition
        {
            get
            {
                // Reads the bone whose name is in m_bone each time it is accessed.
                return m_creature.GetBone(m_bone).position;
            }
        }

        public bool IsRidable
        {
            get
            {
                // 타는 게 불가능한 State
                if (!CreatureStateTypeHelper.IsRidable(m_creature.CurrentStateType))
                {
                    return false;
                }

                // 이미 누가 타고 있음
                return !m_isRiderOn;
            }
        }

        public CreatureDefeatAction DefeatAction
        {
            get { return m_defeatAction; }
        }

        public int[] SkillIndices
        {
            get
            {
                // Returns a new two-element array on every call, with skill 1 first.
                return new[]
                {
                    m_skillIndex1, m_skillIndex2
                };
            }
        }

        public void SetOwner(CreatureScript owner)
        {
            m_creature = owner;
        }

        /// <summary>
        /// Offence is the player's total offence times m_offenceRate, truncated, and defence is
        /// copied as is. Max HP is the player's max HP times m_hpRate, never below 1. For example,
        /// 1234 × 0.1 gives 123, while 5 × 0.1 truncates to 0 and becomes 1. HP is then filled to
        /// that maximum.
        /// </summary>
        public void OnPlayerGotRidden()
        {
            m_phase = Phase.GettingOn;
            m_creature.GroggyType = GroggyType.None;

            m_creature.Stat.m_offence = (int)(Engine.Instance.Player.Stat.TotalOffence.Int * m_offenceRate);
            m_creature.Stat.m_defence = Engine.Instance.Player.Stat.TotalDefence.Int;

            var maxHpRate = (int)(Engine.Instance.Player.Stat.TotalMaxHp.Int * m_hpRate);
            m_creature.Stat.m_maxHp = Math.Max(maxHpRate, 1);

            m_creature.FillHpToMax();

            if (m_zoom)
            {
                Engine.Instance.Camera.RideZoom = true;
                Engine.Instance.Camera.SetRideZoom(m_zoomDistance, m_zoomFov, m_zoomSpeed);
            }

            // Iterates m_onRideReceiveSockets directly, so the array must be assigned.
            ActivateOnRideEvent();
        }

        public void OnPlayerGotUnridden()
        {
            m_phase = Phase.GetOff;
            // m_isRiderOn is not reset here, so IsRidable keeps reporting false after unriding.
            Rider = null;

            Engine.Instance.Camera.RideZoom = false;
        }

        private void Update()
        {
            if (m_disalbed)
            {
                return;
            }

            // Only GetOn changes here, moving to Riding one frame after IsRiderOn is set to true.
            switch (m_phase)
            {
                case Phase.Idle:
                    break;

                case Phase.GetOn:
                    m_phase = Phase.Riding;
                    break;

                case Phase.Riding:
                    break;

                default:
                    break;
            }

            // Either a reserved unride from drained HP or the mount's death triggers one unride,
            // after which Update returns early.
            if (m_reserveToUnride || m_creature.IsDead)
            {
                if (Rider != null)
                {
                    Rider.Unride();
                }

                m_disalbed = true;
            }
        }

        public void OnAttackStart()
        {
            if (Rider != null)
            {
                Rider.OnRidableAttack();
            }

            // Cleared at each attack start so only a hit from this attack counts in OnAttackEnd.
            m_isHit = false;
        }

        /// <summary>
        /// Handles skills only, since index -1 belongs to the hit callbacks. Drains only if
        /// OnHitSucess fired since OnAttackStart. Skill 1 is checked first, so if both indices are
        /// equal, skill 1's rate applies. Any other index drains nothing.
        /// </summary>
        public void OnAttackEnd(int skillIndex)
        {
            if (skillIndex == -1)
            {
                return;
            }

            if (!m_isHit)
            {
                return;
            }

            if (skillIndex == m_skillIndex1)
            {
                DecreaseHp(m_hpDereaseRateOnSkill1);
            }
            else if (skillIndex == m_skillIndex2)
            {
                DecreaseHp(m_hpDereaseRateOnSkill2);
            }
        }

        /// <summary>
        /// The drain is a fraction of max HP, truncated. For example, max HP 1000 at 0.2 removes
        /// 200. If HP is 150, the result clamps to 0, so HP is left at 150 and an unride is
        /// reserved instead.
        /// </summary>
        private void DecreaseHp(float decreaseRate)
        {
            var decreaseValue = (int)(m_creature.Stat.TotalMaxHp.Int * decreaseRate);
            var newHpValue = Math.Max(0, m_creature.Hp.RawValue - decreaseValue);

            if (newHpValue == 0)
            {
                m_reserveToUnride = true;
            }
            else
            {
                m_creature.Hp = new Hp(newHpValue);
            }
        }

        /// <summary>
        /// The hit callbacks handle only index -1, the normal attack, mirroring the skill-only
        /// attack callbacks.
        /// </summary>
        public void OnHitStart(int skillIndex)
        {
            if (skillIndex != -1)
            {
                return;
            }

            m_isHit = false;
        }

        public void OnHitEnd(int skillIndex)
        {
            if (skillIndex != -1)
            {
                return;
            }

            if (!m_isHit)
            {
                return;
            }

            // A landed normal attack drains m_hpDereaseRateOnNormalAttack of max HP.
            DecreaseHp(m_hpDereaseRateOnNormalAttack);
        }

        public void OnHitSucess()
        {
            m_isHit = true;
        }

        #region EventReceiveSockets

        public IEnumerable<KeyValuePair<string, EventReceiveSocket[]>> EventReceiverSocketArrays
        {
            get
            {
                // Yields exactly one pair, keyed "Ride".
                yield return new KeyValuePair<string, EventReceiveSocket[]>("Ride", m_onRideReceiveSockets);
            }
        }

        public void EventReceiverSocketsCleaning()
        {
            if (m_onRideReceiveSockets != null)
            {
                // Replaces the array with the cleaner's result; an unassigned array is left as it
                // is.
                m_onRideReceiveSockets = EventReceiverSocketsCleaner.Cleaning(m_onRideReceiveSockets);
            }
        }

        public void ActivateOnRideEvent()
        {
            foreach (var socket in m_onRideReceiveSockets)
            {
                socket.Activate(m_creature, gameObject);
            }
        }
        #endregion
    }
}
