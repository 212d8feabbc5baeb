/*
 * Handles a successful guard by countering. Start plays the counter camera for players and makes
 * the creature invincible until End. For the local player's own creature it also adds slow motion
 * and vibration. It then faces the given rotation, plays guard_attack and sends a
 * GuardCounterPacket. On the controlling client, Update waits for the animation and then retries
 * CounterAttack each frame until it succeeds. End drops the invincibility and heals by the counter
 * heal percentage.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;

namespace CreatureStates
{
    public class GuardCounterState : ICreatureState
    {
        private readonly CreatureScript m_creature;
        private readonly CreatureScript m_attacker;
        private readonly float m_rotationY;
        /// <summary>
        /// Holds the invincibility lock taken in Start so that End releases exactly that lock.
        /// </summary>
        private Handle m_invincibleHandle;
        private bool m_counterAttackReserved;

        public GuardCounterState(CreatureScript creature, CreatureScript attacker, float rotationY)
        {
            m_creature = creature;
            m_attacker = attacker;
            m_rotationY = rotationY;
        }

        public CreatureStateType Type
        {
            get { return CreatureStateType.GuardCounter; }
        }

        public int Priority
        {
            get { return (int)StatePriority.GuardCounter; }
        }

        public bool Finished { get; private set; }

        public bool CanWarp
        {
            get { return false; }
        }

        public void Start()
        {
            PlayCounterCameraAnimation();

            // Any earlier lock is released before a new one is taken, so a repeated Start holds
            // only one lock.
            if (m_invincibleHandle != null)
                m_creature.UnlockInvincible(m_invincibleHandle);
            // A duration of float.MaxValue makes the lock last until End unlocks it.
            m_invincibleHandle = m_creature.LockInvincible(float.MaxValue);

            if (m_creature.IsMySelf)
            {
                Engine.Instance.Slow(0.0f, 0.1f, 0.7f, 0.3f);
                // Vibration is skipped in the RepeatCurrentLevel auto mode.
                if (Engine.Instance.AutoGameMode != AutoGameMode.RepeatCurrentLevel)
                    Engine.Instance.Vibrate();
            }

            m_creature.RotationY = m_rotationY;
            m_creature.PlayAnimation("guard_attack", true, 0.0f, true, 0.0f);

            var attackerId = m_attacker == null ? NetID.Invalid : m_attacker.NetID;
            var packet = new GuardCounterPacket(m_creature.NetID, m_creature.Position, m_creature.RotationY, attackerId);
            m_creature.SendPacket(packet);
        }

        private void PlayCounterCameraAnimation()
        {
            if (m_creature.CreatureType != CreatureType.Player)
                return;

            if (Engine.Instance.SkipSkillCamera == false && Engine.Instance.DataManager.m_counterAttackCameraAnimation != null)
                m_creature.SetCameraAnimation(Engine.Instance.DataManager.m_counterAttackCameraAnimation,
                                              Engine.Instance.DataManager.m_counterAttackCameraFadeTime,
                                              Engine.Instance.DataManager.m_counterAttackCameraFadeTime);
        }

        public void Update()
        {
            if (!m_creature.IsUnderMyControl)
                return;

            // The flag is set on the frame the animation ends, and the counter attack is first
            // tried on the next frame. A failed attempt keeps the flag so the attack is tried
            // again. Non-controlling clients never finish the state here.
            if (m_counterAttackReserved)
            {
                var success = m_creature.CounterAttack(m_attacker);
                if (success)
                {
                    Finished = true;
                    m_counterAttackReserved = false;
                }
            }
            else if(m_creature.IsAnimationOver)
                m_counterAttackReserved = true;
        }

        public void End()
        {
            if (m_invincibleHandle != null)
                m_creature.UnlockInvincible(m_invincibleHandle);

            if (m_creature.IsMySelf)
            {
                // Only the creature's own client heals, by IncHpPerCounterPercent of TotalMaxHp,
                // and only when that stat is positive.
                if (m_creature.Stat.IncHpPerCounterPercent.Raw > 0)
                {
                    int hp = m_creature.Stat.IncHpPerCounterPercent.RateInt(m_creature.Stat.TotalMaxHp);
                    m_creature.CureHpAndSendPacket(hp, true);
                }
            }
        }
    }
}
