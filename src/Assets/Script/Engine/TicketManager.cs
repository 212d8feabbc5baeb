/*
 * Tracks per-mode play tickets on the client between server updates. The server sends each
 * ticket's count and the seconds until the next one; each frame Update counts those seconds down
 * in unscaled time and adds a ticket when a timer reaches zero, up to the mode's cap. Refill
 * intervals and caps come from FormulaTable, except the PVE cap, which comes from the LevelTable
 * row of the highest-level character. Both arrays are indexed by the ticket type's byte value. The
 * PVE user ticket is copied into the PVE ticket slot, so Set(TicketInfo[]) must run before
 * Set(UserTicketInfo[]) for that copy to be made.
 */
using UnityEngine;
using ServerLibrary.Packets;
using Assets.Script.SocialPlatform;

namespace Assets.Script.Engine
{
    public class TicketManager
    {
        /// <summary>
        /// Seconds between issued tickets for a mode; PVE, and any type without its own case, falls
        /// through to Normal_Refresh_Sec.
        /// </summary>
        static public int TicketTypeIssueSec(TicketType type)
        {
            switch (type)
            {
                case TicketType.PVP:
                    return FormulaTable.Get(FormulaDataTitle.PvpLeague_Refresh_Sec).Value;

                case TicketType.DEFENCE:
                    return FormulaTable.Get(FormulaDataTitle.Defence_Refresh_Sec).Value;

                case TicketType.COOP:
                    return FormulaTable.Get(FormulaDataTitle.Coop_Refresh_Sec).Value;

                case TicketType.FREE_FOR_ALL:
                    return FormulaTable.Get(FormulaDataTitle.FreeForAll_Refresh_Sec).Value;

                case TicketType.GUILD_BATTLE:
                    return FormulaTable.Get(FormulaDataTitle.GuildBattle_Refresh_Sec).Value;
            }

            return FormulaTable.Get(FormulaDataTitle.Normal_Refresh_Sec).Value;
        }

        static public int TicketTypeMaxCount(TicketType type)
        {
            // Counts the empty player slots among the six; when all six are empty, the cap is 0
            // for every type.
            int playerCount = 0;
            for (int i = 0; i < 6; ++i)
            {
                CreatureInfo info = Engine.Instance.GetPlayerInfo(i);
                if (info == null)
                    playerCount++;
            }
            if (playerCount == 6)
                return 0;

            switch (type)
            {
                case TicketType.PVE:
                    {
                        LevelTable.Stat stat;

                        // The PVE cap follows the highest-level character: its class and level
                        // select a LevelTable row, and that row's MaxStoryTicket is the cap.
                        CreatureInfo maxLevelChar = Engine.Instance.GetMaxLevelCharacter();
                        LevelTable.TryGetStat(maxLevelChar.ClassID, (int)maxLevelChar.Level, out stat);

                        return stat.MaxStoryTicket;
                    }
                case TicketType.PVP:
                    return FormulaTable.Get(FormulaDataTitle.Max_PvpLeague_Ticket_Count).Value;

                case TicketType.DEFENCE:
                    return FormulaTable.Get(FormulaDataTitle.Max_Defence_Ticket_count).Value;

                case TicketType.COOP:
                    return FormulaTable.Get(FormulaDataTitle.Max_Coop_Ticket_Count).Value;

                case TicketType.FREE_FOR_ALL:
                    return FormulaTable.Get(FormulaDataTitle.Max_FreeForAll_Ticket_Count).Value;

                case TicketType.GUILD_BATTLE:
                    return FormulaTable.Get(FormulaDataTitle.Max_GuildBattle_Ticket_Count).Value;
            }

            // Types without a case get a cap of 0, so Ticket.Update never adds to them.
            return 0;
        }

        /// <summary>
        /// Every user ticket type refills on Normal_Refresh_Sec; the PVE case returns the same
        /// value as the fallback.
        /// </summary>
        static public int UserTicketTypeIssueSec(UserTicketType type)
        {
            switch (type)
            {
                case UserTicketType.PVE:
                    return FormulaTable.Get(FormulaDataTitle.Normal_Refresh_Sec).Value;
            }

            return FormulaTable.Get(FormulaDataTitle.Normal_Refresh_Sec).Value;
        }

        /// <summary>
        /// Uses the same empty-slot rule as TicketTypeMaxCount; only the PVE user ticket has a
        /// nonzero cap, taken from the highest-level character's LevelTable row.
        /// </summary>
        static public int UserTicketTypeMaxCount(UserTicketType type)
        {
            int playerCount = 0;
            for (int i = 0; i < 6; ++i)
            {
                CreatureInfo info = Engine.Instance.GetPlayerInfo(i);
                if (info == null)
                    playerCount++;
            }
            if (playerCount == 6)
                return 0;

            switch (type)
            {
                case UserTicketType.PVE:
                    {
                        LevelTable.Stat stat;

                        CreatureInfo maxLevelChar = Engine.Instance.GetMaxLevelCharacter();
                        LevelTable.TryGetStat(maxLevelChar.ClassID, (int)maxLevelChar.Level, out stat);

                        return stat.MaxStoryTicket;
                    }
            }

            return 0;
        }

        /// <summary>
        /// Rebuilds the ticket array from a full server list. Each entry lands at its type's byte
        /// value, not at its position in infos, and earlier tickets are dropped.
        /// </summary>
        public void Set(TicketInfo[] infos)
        {
            m_tickets = new Ticket[infos.Length];
            for (int i = 0; i < m_tickets.Length; ++i)
            {
                TicketType ticketType = infos[i].TicketType;

                m_tickets[(byte)ticketType] = new Ticket(infos[i]);
                LocalPushManager.Instance.AddLocalPushTicket(ticketType);
            }
        }

        /// <summary>
        /// Rebuilds the user ticket array the same way. When the PVE user ticket arrives it is also
        /// copied into the PVE ticket slot, which only happens if the ticket array already exists.
        /// </summary>
        public void Set(UserTicketInfo[] infos)
        {
            m_userTickets = new UserTicket[infos.Length];
            for (int i = 0; i < m_userTickets.Length; ++i)
            {
                UserTicketType ticketType = infos[i].UserTicketType;

                m_userTickets[(byte)ticketType] = new UserTicket(infos[i]);
                LocalPushManager.Instance.AddLocalPushTicket(ticketType);

                if (ticketType == UserTicketType.PVE)
                {
                    BackupPveTicket();
                }
            }
        }

        /// <summary>
        /// Mirrors the PVE user ticket into m_tickets, so TicketType.PVE queries read the same
        /// count and timer. The values are copied at call time; after that the two tickets count
        /// down separately until the next PVE user-ticket Set. Does nothing until both arrays
        /// exist.
        /// </summary>
        public void BackupPveTicket()
        {
            if (m_tickets == null || m_userTickets == null)
            {
                return;
            }

            if (m_userTickets[(byte)UserTicketType.PVE] != null)
            {
                TicketInfo tempTicketInfo = new TicketInfo();
                tempTicketInfo.TicketType = TicketType.PVE;
                tempTicketInfo.TicketCount = m_userTickets[(byte)UserTicketType.PVE].m_info.TicketCount;
                tempTicketInfo.RemainSec = m_userTickets[(byte)UserTicketType.PVE].m_info.RemainSec;
                tempTicketInfo.UpdateTime = m_userTickets[(byte)UserTicketType.PVE].m_info.UpdateTime;


                if (m_tickets == null)
                {
                    return;
                }

                Ticket tempTicket = new Ticket(tempTicketInfo);
                m_tickets[(byte)TicketType.PVE] = tempTicket;
            }
        }

        /// <summary>
        /// After Clear, Update stops ticking and the count getters return the cap instead of a
        /// stored count, until the arrays are set again.
        /// </summary>
        public void Clear()
        {
            m_tickets = null;
            m_userTickets = null;
        }

        /// <summary>
        /// Replaces one ticket from a single server update; ignored until the bulk Set has created
        /// the array.
        /// </summary>
        public void Set(TicketType ticketType, TicketInfo ticketInfo)
        {
            if (m_tickets == null)
                return;

            Ticket ticket = new Ticket(ticketInfo);
            m_tickets[(byte)ticketType] = ticket;
            LocalPushManager.Instance.AddLocalPushTicket(ticketType);
        }

        /// <summary>
        /// Works like the TicketType overload, but for user tickets; a PVE update is also copied
        /// into the PVE ticket slot.
        /// </summary>
        public void Set(UserTicketType userTicketType, UserTicketInfo userTicketInfo)
        {
            if (m_userTickets == null)
                return;

            UserTicket ticket = new UserTicket(userTicketInfo);
            m_userTickets[(byte)userTicketType] = ticket;
            LocalPushManager.Instance.AddLocalPushTicket(userTicketType);

            if (userTicketType == UserTicketType.PVE)
            {
                BackupPveTicket();
            }
        }

        /// <summary>
        /// Both arrays must be set, or nothing ticks.
        /// </summary>
        public void Update()
        {
            if (m_tickets == null)
                return;

            if (m_userTickets == null)
                return;

            // Unscaled time keeps the refill timers running at real speed when Time.timeScale
            // changes, for example while the game is paused with a time scale of 0.
            float deltaTime = Time.unscaledDeltaTime;

            for (int i = 0; i < m_tickets.Length; ++i)
            {
                // Null slots are types the server sent no entry for.
                if(m_tickets[i] == null)
                    continue;

                m_tickets[i].Update(deltaTime);
            }

            for (int i = 0; i < m_userTickets.Length; ++i)
            {
                if(m_userTickets[i] == null)
                    continue;

                m_userTickets[i].Update(deltaTime);
            }
        }

        /// <summary>
        /// Needs the array set and the type's slot filled. The float timer is truncated, so 12.9
        /// seconds reads as 12.
        /// </summary>
        public int GetRemainSec(TicketType ticketType)
        {
            return m_tickets[(byte)ticketType].RemainSec;
        }

        public int GetTicketCount(TicketType ticketType)
        {
            if (m_tickets == null)
            {
                // Before server data arrives, the count reads as the full cap.
                return TicketTypeMaxCount(ticketType);
            }

            return m_tickets[(byte)ticketType].Info.TicketCount;
        }

        public int ExplorationDayTicket
        {
            get { return m_explorationDayTicket; }
            set { m_explorationDayTicket = value; }
        }

        /// <summary>
        /// Spends one ticket locally; returns false and changes nothing when the count is 0.
        /// </summary>
        public bool UseTicket(TicketType ticketType)
        {
            int index = (byte)ticketType;

            return m_tickets[index].UseTicket();
        }

        public int GetUserTicketRemainSec(UserTicketType userticketType)
        {
            return m_userTickets[(byte)userticketType].RemainSec;
        }

        public int GetUserTicketCount(UserTicketType userticketType)
        {
            if (m_userTickets == null)
            {
                // Falls back to the cap in the same way as GetTicketCount.
                return UserTicketTypeMaxCount(userticketType);
            }

            return m_userTickets[(byte)userticketType].m_info.TicketCount;
        }

        public bool UseUserTicket(UserTicketType userticketType)
        {
            int index = (byte)userticketType;

            return m_userTickets[index].UseTicket();
        }

        /// <summary>
        /// Pairs the server's TicketInfo with a local float countdown. Info.RemainSec is only
        /// rewritten when a ticket is issued or spent, so RemainSec, not Info.RemainSec, gives the
        /// live timer.
        /// </summary>
        class Ticket
        {
            public TicketInfo Info;
            float m_remainSec;

            public Ticket(TicketInfo info)
            {
                Info = info;
                m_remainSec = Info.RemainSec;
            }

            public int RemainSec
            {
                get { return (int)m_remainSec; }
            }

            public void Update(float deltaTime)
            {
                int max = TicketTypeMaxCount(Info.TicketType);

                // At or above the cap the countdown stops; spending a ticket restarts it from the
                // full interval.
                if (Info.TicketCount >= max)
                    return;

                m_remainSec -= deltaTime;
                // Overshoot past zero is dropped. With a 300-second interval, 0.5 seconds left and
                // a 0.8-second frame, the count rises by one and the timer restarts at 300, not
                // 299.7. At most one ticket is added per call.
                if (m_remainSec <= 0.0f)
                {
                    Info.TicketCount++;

                    m_remainSec = TicketTypeIssueSec(Info.TicketType);

                    Info.RemainSec = TicketTypeIssueSec(Info.TicketType);
                }
            }

            public bool UseTicket()
            {
                if (Info.TicketCount == 0)
                    return false;

                // Spending restarts the countdown at the full interval even when a refill was
                // partly done, so a ticket 10 seconds from arriving is pushed back by the whole
                // interval.
                m_remainSec = TicketTypeIssueSec(Info.TicketType);
                Info.RemainSec = TicketTypeIssueSec(Info.TicketType);
                Info.TicketCount--;

                return true;
            }
        }

        /// <summary>
        /// Runs the same countdown as Ticket, with caps and intervals from the UserTicketType
        /// lookups.
        /// </summary>
        class UserTicket
        {
            public UserTicketInfo m_info;

            float m_remainSec;

            public UserTicket(UserTicketInfo info)
            {
                m_info = info;
                m_remainSec = info.RemainSec;
            }

            public int RemainSec
            {
                get { return (int)m_remainSec; }
            }

            public void Update(float deltaTime)
            {
                int max = UserTicketTypeMaxCount(m_info.UserTicketType);

                if (m_info.TicketCount >= max)
                    return;

                m_remainSec -= deltaTime;
                if (m_remainSec <= 0.0f)
                {
                    m_info.TicketCount++;

                    m_remainSec = UserTicketTypeIssueSec(m_info.UserTicketType);

                    m_info.RemainSec = UserTicketTypeIssueSec(m_info.UserTicketType);
                }
            }

            public bool UseTicket()
            {
                if (m_info.TicketCount == 0)
                    return false;

                m_remainSec = UserTicketTypeIssueSec(m_info.UserTicketType);
                m_info.RemainSec = UserTicketTypeIssueSec(m_info.UserTicketType);
                m_info.TicketCount--;

                return true;
            }
        }

        /// <summary>
        /// Indexed by (byte)TicketType; null until Set(TicketInfo[]) runs, and again after Clear.
        /// </summary>
        Ticket[] m_tickets;
        /// <summary>
        /// Indexed by (byte)UserTicketType; its PVE entry is mirrored into m_tickets.
        /// </summary>
        UserTicket[] m_userTickets;
        /// <summary>
        /// Only stored for callers; no timer changes it.
        /// </summary>
        int m_explorationDayTicket = 0;
    }
}
