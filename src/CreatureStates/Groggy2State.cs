/*
 * Runs a team groggy window on a creature. While the creature stays groggy, attackers register
 * hits through NotifyIamAttackingMore and NotifyIamAttackingWaiting, and Update drives a phase
 * machine from the Groggy phase into either a chain of success animations or a failure path. Only
 * the client controlling the creature times the window and decides the outcome, but every client
 * shows the hit progress on the combat HUD. Success and failure each clear the creature's
 * GroggyType, notify waiting attackers once, update the HUD and send a notify packet. End removes
 * the effect and the HUD progress, and it releases any attackers still waiting if no outcome was
 * reached.
 */
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;
using System.Collections.Generic;
using UnityEngine;

namespace CreatureStates
{
    public class Groggy2State : ICreatureState
    {
        /// <summary>
        /// Groggy is the hit-counting phase. On success the phases from SuccessStart to SuccessEnd2
        /// run in declaration order, and on failure FailStart and then Fail run. The constructor
        /// never sets m_phase, so the state starts at Groggy, the enum's default.
        /// </summary>
        private enum Phase
        {
            Groggy,
            SuccessStart,
            SuccessStart2,
            SuccessLoop,
            SuccessEnd,
            SuccessEnd2,
            FailStart,
            Fail
        }

        private Phase m_phase;
        /// <summary>
        /// Counts the hits registered so far. NotifyIamAttackingMore never raises it past the
        /// creature's Groggy2RegistCount.
        /// </summary>
        private int m_count;
        /// <summary>
        /// Set to true once m_elapsedTime reaches m_groggyTime, and never cleared. After that the
        /// window timer stops advancing.
        /// </summary>
        private bool m_isGroggyTimeOver;
        /// <summary>
        /// Both notify methods share this flag, so waiting attackers hear about success or failure
        /// at most once, even when End calls the success notifier again.
        /// </summary>
        private bool m_notified;
        /// <summary>
        /// Times the success and failure delays. It is reset to zero when groggy_success starts, so
        /// SuccessLoop measures the ground time from zero.
        /// </summary>
        private float m_elapsedTimeAfterGroggy;

        private readonly CreatureScript m_creature;
        private readonly CreatureScript m_attacker;
        private readonly bool m_isLongRange;
        /// <summary>
        /// Starts as the constructor's value, which non-controlling clients keep. The controlling
        /// client replaces it in Start.
        /// </summary>
        private float m_groggyTime;
        protected IEffectHandle m_groggyEffect;

        private float m_elapsedTime;
        /// <summary>
        /// Holds one entry per attacker NetID. Value1 is the attacker and Value2 is its hit count.
        /// The whole map is handed to SetGroggy2SuccessHp on success.
        /// </summary>
        private readonly Dictionary<NetID, Tuple<CreatureScript, int>> m_waitingAttackers = new Dictionary<NetID, Tuple<CreatureScript, int>>();

        public Groggy2State(CreatureScript creature, CreatureScript attacker, bool isLongRange, float groggyTime)
        {
            m_creature = creature;
            m_attacker = attacker;
            m_isLongRange = isLongRange;
            m_groggyTime = groggyTime;
        }

        public CreatureStateType Type
        {
            get { return CreatureStateType.Groggy2; }
        }

        public int Priority
        {
            get { return (int)StatePriority.Groggy2; }
        }

        public bool Finished { get; private set; }

        public bool CanWarp
        {
            get { return false; }
        }

        public void Start()
        {
            if (m_creature.IsUnderMyControl)
            {
                // Only the controlling client recomputes the window. It starts from the creature's
                // own GroggyTime and, when an attacker exists, passes that time to PercentValue
                // together with 100 plus the attacker's IncGroggyTimePercent.
                m_groggyTime = m_creature.GroggyTime;
                if (!Util.IsNull(m_attacker))
                {
                    m_groggyTime = CommonMath.PercentValue(m_groggyTime, 100.0f + m_attacker.Stat.IncGroggyTimePercent.Float);
                    Util.ShowGroggyLog(m_creature.Name, m_creature.GroggyTime, m_groggyTime, m_attacker.Stat.IncGroggyTimePercent.Float);
                }
            }

            m_creature.GroggyType = GroggyType.Groggy;
            m_creature.PlayAnimation("groggy", false, 0.0f, true, 0.0f);
            // This must follow the GroggyType assignment, because CreateEffect picks its prefab by
            // the creature's current GroggyType.
            CreateEffect();

            string message = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.RaidBossIsGroggyState), m_creature.RealName);
            Util.ShowRaidMessage(message, false, 2.0f, NoticeDialogType.Type4);

            // Sends the final m_groggyTime with the creature's position and rotation in a
            // DealResultPacket tagged Groggy.
            SendPacket();
        }

        private void CreateEffect()
        {
            // Any previous handle is destroyed first, so a repeated call leaves only one effect
            // alive.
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

        public void Update()
        {
            if (Finished)
                return;

            // Re-applied every frame so animations follow the creature's current EtcSpeed. End
            // restores the speed to 1.
            m_creature.AnimationSpeed = m_creature.Stat.EtcSpeed.Float;

            switch (m_phase)
            {
                case Phase.Groggy:
                    ProcessGroggyPhase();
                    break;
                case Phase.SuccessStart:
                    // Waits GroggySkillSuccessDelay, then resets the groggy value and plays
                    // groggy_success. The timer is cleared so that SuccessLoop counts from zero.
                    m_elapsedTimeAfterGroggy += Engine.Instance.DeltaTime;
                    if (m_elapsedTimeAfterGroggy > m_creature.GroggySkillSuccessDelay)
                    {
                        m_creature.InitGroggyValue();
                        m_creature.PlayAnimation("groggy_success", false, 0.0f, true, 0.0f, false);
                        m_phase = Phase.SuccessStart2;
                        m_elapsedTimeAfterGroggy = 0.0f;
                    }
                    break;
                case Phase.SuccessStart2:
                    // Once groggy_success ends, switches to the looping ground animation and shows
                    // the knock-down raid notice.
                    if (m_creature.IsAnimationOver)
                    {
                        m_phase = Phase.SuccessLoop;
                        m_creature.PlayAnimation("groggy_success_loop", true, 0.0f, true, 0.0f, false);
                        string message = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.RaidBossIsKnockDown), m_creature.RealName);
                        Util.ShowRaidMessage(message, false, 2.0f, NoticeDialogType.Type4);
                    }
                    break;
                case Phase.SuccessLoop:
                    // Leaves the loop only after GroggySkillSuccessGroundTime has accumulated.
                    // SuccessEnd then waits for the animation to report over before it plays
                    // groggy_success_end, and SuccessEnd2 finishes the state when that animation
                    // ends.
                    m_elapsedTimeAfterGroggy += Engine.Instance.DeltaTime;
                    if (m_elapsedTimeAfterGroggy > m_creature.GroggySkillSuccessGroundTime)
                        m_phase = Phase.SuccessEnd;
                    break;
                case Phase.SuccessEnd:
                    if (m_creature.IsAnimationOver)
                    {
                        m_creature.PlayAnimation("groggy_success_end", true, 0.0f, true, 0.0f, false);
                        m_phase = Phase.SuccessEnd2;
                    }
                    break;
                case Phase.SuccessEnd2:
                    if (m_creature.IsAnimationOver)
                        Finished = true;
                    break;
                case Phase.FailStart:
                    // Only a ChapterBossMonster waits GroggySkillFailDelay and plays groggy_fail.
                    // Any other creature type finishes at once and calls UseRageSkill.
                    if (m_creature.CreatureType == CreatureType.ChapterBossMonster)
                    {
                        m_elapsedTimeAfterGroggy += Engine.Instance.DeltaTime;
                        if (m_elapsedTimeAfterGroggy > m_creature.GroggySkillFailDelay)
                        {
                            m_creature.PlayAnimation("groggy_fail", false, 0.0f, true, 0.0f, false);
                            m_phase = Phase.Fail;
                        }
                    }
                    else
                    {
                        Finished = true;
                        m_creature.UseRageSkill();
                    }
                    break;
                case Phase.Fail:
                    if (m_creature.IsAnimationOver)
                        Finished = true;
                    break;
            }
        }

        /// <summary>
        /// Progress is the hit count over the required count: with Groggy2RegistCount 5 and three
        /// hits, it reports 0.6. The count is checked before the timeout, so reaching the required
        /// hits on the frame the time runs out still counts as success. Every client refreshes the
        /// HUD, but only the controller advances the timer and picks an outcome.
        /// </summary>
        private void ProcessGroggyPhase()
        {
            var successCount = m_creature.Groggy2RegistCount;
            bool successMan = m_count >= successCount;
            float progress = ((float)m_count) / m_creature.Groggy2RegistCount;

            if (Engine.Instance.UIContainer.CombatHUDScene != null)
                Engine.Instance.UIContainer.CombatHUDScene.SetTargetGroggySkillProgress(true, progress);

            if (m_creature.IsUnderMyControl)
            {
                if (m_isGroggyTimeOver == false)
                {
                    m_elapsedTime += Engine.Instance.DeltaTime;
                    // The comparison is >=, so a groggy time of zero times out on the first
                    // controlled frame.
                    if (m_elapsedTime >= m_groggyTime)
                        m_isGroggyTimeOver = true;
                }

                if (successMan)
                    SuccessGroggy2Skill();
                else if (m_isGroggyTimeOver)
                    FailGroggy2Skill();
            }
        }

        /// <summary>
        /// Moves to SuccessStart. The attacker map is passed to SetGroggy2SuccessHp before
        /// GroggyType is cleared. Waiting attackers are then released with NotifyWaitOver, the HUD
        /// progress is hidden behind a success dialog, and a NotifyGroggySuccessPacket is sent.
        /// </summary>
        public void SuccessGroggy2Skill()
        {
            m_creature.SetGroggy2SuccessHp(m_waitingAttackers);
            m_creature.GroggyType = GroggyType.None;
            m_phase = Phase.SuccessStart;
            NotifyAttackersGroggySuccess();

            if (Engine.Instance.UIContainer.CombatHUDScene != null)
            {
                // Replaces the raid notice with an empty message before hiding the progress bar.
                Util.ShowRaidMessage(string.Empty, false, 2.0f, NoticeDialogType.Type4);
                Engine.Instance.UIContainer.CombatHUDScene.SetTargetGroggySkillProgress(false, 0.0f);
                Engine.Instance.UIContainer.CombatHUDScene.SetGroggySuccessDialog(UIStringDatas.GetStringData(UIStringDatas.StringData.GroggyAttackSuccess), 3.0f);
            }

            m_creature.SendPacket(new NotifyGroggySuccessPacket(m_creature.NetID));
        }

        /// <summary>
        /// Follows the success path in mirror form: it clears GroggyType, enters FailStart, calls
        /// GroggySkillFail on waiting attackers, shows the failure dialog and sends a
        /// NotifyGroggyFailPacket.
        /// </summary>
        public void FailGroggy2Skill()
        {
            m_creature.GroggyType = GroggyType.None;
            m_phase = Phase.FailStart;
            NotifyAttackersGroggyFail();

            if (Engine.Instance.UIContainer.CombatHUDScene != null)
            {
                Util.ShowRaidMessage(string.Empty, false, 2.0f, NoticeDialogType.Type4);
                Engine.Instance.UIContainer.CombatHUDScene.SetTargetGroggySkillProgress(false, 0.0f);
                Engine.Instance.UIContainer.CombatHUDScene.SetGroggySuccessDialog(UIStringDatas.GetStringData(UIStringDatas.StringData.GroggyAttackFailed), 3.0f);
            }

            m_creature.SendPacket(new NotifyGroggyFailPacket(m_creature.NetID));
        }

        /// <summary>
        /// Only attackers controlled by this client are told, and null attackers are skipped.
        /// Nothing happens if an outcome has already been sent.
        /// </summary>
        private void NotifyAttackersGroggyFail()
        {
            if (m_notified)
                return;
            m_notified = true;

            foreach (var tuple in m_waitingAttackers.Values)
            {
                var attacker = tuple.Value1;
                if (Util.IsNull(attacker))
                    continue;

                if (attacker.IsUnderMyControl == false)
                    continue;

                attacker.GroggySkillFail();
            }
        }

        /// <summary>
        /// Releases controlled waiting attackers with NotifyWaitOver. End also calls this method,
        /// and there the m_notified guard makes it do nothing after a success or failure.
        /// </summary>
        private void NotifyAttackersGroggySuccess()
        {
            if (m_notified)
                return;
            m_notified = true;

            foreach (var tuple in m_waitingAttackers.Values)
            {
                var attacker = tuple.Value1;
                if (Util.IsNull(attacker))
                    continue;

                if (attacker.IsUnderMyControl == false)
                    continue;

                attacker.NotifyWaitOver();
            }
        }

        /// <summary>
        /// Registers an attacker with a zero hit count without advancing m_count. A null attacker
        /// is ignored.
        /// </summary>
        public void NotifyIamAttackingWaiting(CreatureScript attacker)
        {
            if (Util.IsNull(attacker))
                return;

            if (m_waitingAttackers != null)
                AddWaitingAttacker(attacker);
        }

        /// <summary>
        /// A NetID that is already present keeps its existing entry and hit count.
        /// </summary>
        private void AddWaitingAttacker(CreatureScript attacker)
        {
            if (m_waitingAttackers.ContainsKey(attacker.NetID))
                return;

            m_waitingAttackers.Add(attacker.NetID, new Tuple<CreatureScript, int>(attacker, 0));
        }

        /// <summary>
        /// Counts a hit toward the total and toward the attacker, adding the attacker first if
        /// needed. Once m_count reaches Groggy2RegistCount, further hits are dropped and no
        /// attacker's count changes.
        /// </summary>
        public void NotifyIamAttackingMore(CreatureScript attacker)
        {
            if (m_count >= m_creature.Groggy2RegistCount)
                return;

            ++m_count;
            if (m_waitingAttackers != null)
            {
                AddWaitingAttacker(attacker);
                ++m_waitingAttackers[attacker.NetID].Value2;
            }
        }

        /// <summary>
        /// Runs however the state exits. It decrements the combat recorder's groggy count and
        /// removes the effect and the HUD progress. It also releases waiting attackers with
        /// NotifyWaitOver unless an outcome already notified them.
        /// </summary>
        public void End()
        {
            m_creature.GroggyType = GroggyType.None;
            m_creature.AnimationSpeed = 1.0f;
            Engine.Instance.CombatRecorder.GroggyCreatureCount--;
            DestroyEffect();

            if (Engine.Instance.UIContainer.CombatHUDScene != null)
                Engine.Instance.UIContainer.CombatHUDScene.SetTargetGroggySkillProgress(false, 0.0f);

            NotifyAttackersGroggySuccess();
        }
    }
}
