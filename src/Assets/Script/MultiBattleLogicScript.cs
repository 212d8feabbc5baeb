/*
 * Base for multiplayer battle scripts: it adds member join, member leave and public-room packets
 * on top of the base battle's packet handling and leaves those three handlers to subclasses. Any
 * other packet goes to a target packet processor. Subclasses also get helpers to rescale HP,
 * offence, defence and move speed, and a delayed ready-to-start handshake whose failure returns to
 * the village. It also sends the give-up packet, fires the multi-battle start event sockets and
 * tells the server when the app comes back from pause.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script
{
    public abstract class MultiBattleLogicScript : BattleLogicScript
    {
        /// <summary>
        /// Starts as an empty array so CallMultiBattleStartEvents does nothing when no sockets are
        /// assigned; the same array is exposed under the "Multi battle start" label.
        /// </summary>
        public EventReceiveSocket[] m_multiBattleStartEvents = new EventReceiveSocket[0];

        private readonly TargetPacketProcessor m_targetPacketProcessor = new TargetPacketProcessor();

        /// <summary>
        /// Set only once the delayed request has actually been sent, so it stays false during the
        /// one-second wait.
        /// </summary>
        protected bool m_sentReadyToStartRequest;

        protected override bool ProcessPacketInherit(IPacket packet)
        {
            // The base handler gets the first chance; a packet it consumes never reaches the cases
            // below.
            if (base.ProcessPacketInherit(packet))
                return true;
            switch (packet.ID)
            {
                case PacketID.MultiBattleMemberJoin:
                    OnMemberJoin((MultiBattleMemberJoinPacket) packet);
                    return true;
                case PacketID.MultiBattleMemberLeave:
                    OnMemberLeave((MultiBattleMemberLeavePacket) packet);
                    return true;
                case PacketID.MatchMakePublicNotify:
                    MakePublicRoom((MatchMakePublicNotifyPacket)packet);
                    return true;
                default:
                    // Packets none of the cases claim go to the target processor, and its result
                    // decides whether the packet counts as handled.
                    return m_targetPacketProcessor.ProcessPacket(packet);
            }
        }

        protected abstract void OnMemberJoin(MultiBattleMemberJoinPacket packet);
        protected abstract void OnMemberLeave(MultiBattleMemberLeavePacket packet);
        protected abstract void MakePublicRoom(MatchMakePublicNotifyPacket packet);
        protected override void UpdateInherit()
        {
            base.UpdateInherit();
        }

        protected void CallMultiBattleStartEvents()
        {
            foreach (EventReceiveSocket eventReceiveSocket in m_multiBattleStartEvents)
                eventReceiveSocket.Activate(Engine.Engine.Instance.Player, gameObject);
        }

        public override IEnumerable<KeyValuePair<string, EventReceiveSocket[]>> EventReceiverSocketArrays
        {
            get
            {
                // The multi-battle entry is yielded before the base class's entries.
                yield return new KeyValuePair<string, EventReceiveSocket[]>("Multi battle start", m_multiBattleStartEvents);
                foreach (var v in base.EventReceiverSocketArrays)
                    yield return v;
            }
        }

        public CombatHUDScene CombatHUDScene
        {
            get { return Engine.Engine.Instance.UIContainer.CombatHUDScene; }
        }

        protected override void OnSendGiveUpPacket()
        {
            Engine.Engine.Instance.Network.Send(new MultiBattleGiveUpPacket());
        }

        /// <summary>
        /// Each creature's max HP gets the same base amount: the summed offence of all creatures
        /// times factor, divided by their count and truncated to int, so offences 100, 200 and 300
        /// with factor 1.5 give 600 * 1.5 / 3 = 300.
        /// </summary>
        protected void EqualizeHp(CreatureScript[] creatures, float factor)
        {
            //정해진 서버 HP 값을 모든 캐릭터에게 균일하게 나눠준다
            int totalOffence = 0;
            foreach (CreatureScript creature in creatures)
                totalOffence += creature.Stat.TotalOffence.Int;
            int commonHp = (int)(totalOffence * factor / creatures.Length);

            Util.DevLog("-- Common HP : " + commonHp);
            foreach (var creature in creatures)
            {
                int originalHp = creature.Stat.TotalMaxHp.Int;
                creature.Stat.TotalMaxHp.StackIntBase(commonHp);
                // Only when factor exceeds 1, the append part of max HP also grows by (factor - 1)
                // times itself: an append of 40 with factor 1.5 adds 20.
                if (factor > 1)
                {
                    int revisedHp = (int)(creature.Stat.TotalMaxHp.AppendInt * (factor - 1));
                    creature.Stat.TotalMaxHp.AddIntAppend(revisedHp);
                }
                // Refilling comes after the max HP changes so current HP matches the new maximum.
                creature.FillHpToMax();

                Util.DevLog("Creature:" + creature.Name + " -- originalHp:" + originalHp + " revisedHp:" + creature.Stat.TotalMaxHp.Int);
            }
        }

        /// <summary>
        /// Single-creature form of the same calculation, for callers that already know the summed
        /// offence and creature count; given the same totals every creature gets the same common
        /// HP.
        /// </summary>
        protected void EqualizeHp(CreatureScript creature, int totalOffence, int creatureCount, float factor)
        {
            //정해진 서버 HP 값을 모든 캐릭터에게 균일하게 나눠준다
            int commonHp = (int)(totalOffence * factor / creatureCount);

            Util.DevLog("-- Common HP : " + commonHp);
            int originalHp = creature.Stat.TotalMaxHp.Int;
            creature.Stat.TotalMaxHp.StackIntBase(commonHp);
            if (factor > 1)
            {
                int revisedHp = (int)(creature.Stat.TotalMaxHp.AppendInt * (factor - 1));
                creature.Stat.TotalMaxHp.AddIntAppend(revisedHp);
            }
            creature.FillHpToMax();

            Util.DevLog("Creature:" + creature.Name + " -- originalHp:" + originalHp + " revisedHp:" + creature.Stat.TotalMaxHp.Int);
        }

        /// <summary>
        /// Reads the current total before Clear wipes it, then stores the scaled, truncated value
        /// as the only base component: 150 offence with factor 0.8 becomes 120.
        /// </summary>
        protected void ReviseOffence(CreatureScript creature, float factor)
        {
            var originalOffence = creature.Stat.TotalOffence.Int;
            var revisedOffence = (int)(originalOffence * factor);
            creature.Stat.TotalOffence.Clear();
            creature.Stat.TotalOffence.StackIntBase(revisedOffence);
            Util.DevLog(string.Format("Offence {0} : {1} -> {2}", creature.Name, originalOffence, creature.Stat.TotalOffence.Int));
        }

        protected void ReviseDefence(CreatureScript creature, float factor)
        {
            var originalDefence = creature.Stat.TotalDefence.Int;
            var revisedDefence = (int)(originalDefence * factor);
            creature.Stat.TotalDefence.Clear();
            creature.Stat.TotalDefence.StackIntBase(revisedDefence);
            Util.DevLog(string.Format("Defence {0} : {1} -> {2}", creature.Name, originalDefence, creature.Stat.TotalDefence.Int));
        }

        /// <summary>
        /// Like ReviseOffence but kept as float, so nothing is truncated: speed 5 with factor 1.2
        /// becomes 6.
        /// </summary>
        protected void ReviseMoveSpeed(CreatureScript creature, float factor)
        {
            var originalMoveSpeed = creature.Stat.MoveSpeed.Float;
            var revisedMoveSpeed = originalMoveSpeed * factor;
            creature.Stat.MoveSpeed.Clear();
            creature.Stat.MoveSpeed.StackFloatBase(revisedMoveSpeed);
            Util.DevLog(string.Format("MoveSpeed {0} : {1} -> {2}", creature.Name, originalMoveSpeed, creature.Stat.MoveSpeed.Float));
        }

        protected void SendReadyToStartRequestPacket()
        {
            StartCoroutine(SendRedyToStartReqeustWithDelay());
        }

        private IEnumerator SendRedyToStartReqeustWithDelay()
        {
            yield return new WaitForSeconds(1);

            var packet = new ReadyToStartRequestPacket();
            var packetBoomerang = new PacketBoomerangForGameServer<ReadyToStartRequestPacket, ReadyToStartConfirmPacket>(packet);
            // The boomerang waits for the matching confirm; a failed exchange and a confirm that
            // reports no success both send the player back to the village.
            StartCoroutine(packetBoomerang.Go(this, OnReadyToStartConfirm, true, OnReadyToStartFail));
            m_sentReadyToStartRequest = true;
        }

        private void OnReadyToStartFail(PacketBoomerangResult result)
        {
            OnGotoVillage();
        }

        private void OnReadyToStartConfirm(ReadyToStartConfirmPacket packet)
        {
            if (!packet.IsSuccess)
                OnGotoVillage();
        }

        protected override void OnApplicationPause(bool pause)
        {
            // Only the resume direction notifies the server, and it does so before the base pause
            // handling runs.
            if (!pause)
                Engine.Engine.Instance.Network.Send(new ActiveForgroundPacket());
            base.OnApplicationPause(pause);
        }
    }
}
