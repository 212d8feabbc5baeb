/*
 * Schedules local reminder notifications for ticket refills, the rest-experience timer and
 * treasure chests. A per-type enable bit mask filters them, and it is loaded from and saved to
 * LocalDataContainer. The ticket entry points turn the current count and refill timer into a delay
 * in seconds. AddLocalPush then checks the type's option bit, builds the title and text, applies
 * the alarm-time setting and hands the result to GoogleHandler. UpdateLocalPush cancels pending
 * reminders and schedules them again from current state, and SetLocalPushOption calls it after
 * each option change so the schedule follows the mask.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using System;
using UnityEngine;

namespace Assets.Script.SocialPlatform
{
    public class LocalPushManager
    {
        /// <summary>
        /// Bit set of enabled push types; IsEnableLocalPushOption tests each LocalPushType value as
        /// a flag against it.
        /// </summary>
        public int LocalPushOptions { get; private set; }

        public LocalPushManager()
        {
            InitLocalPushOption();
        }

        /// <summary>
        /// The shared instance is built the first time the class is used, so the saved option mask
        /// is loaded through the constructor before any scheduling call.
        /// </summary>
        public static readonly LocalPushManager Instance = new LocalPushManager();

        public void AddLocalPushTicket(TicketType _ticketType)
        {
            LocalPushType pushType = GetTicketTypeToLocalPushType(_ticketType);
            // Ticket types that map to None, such as any type without a case in
            // GetTicketTypeToLocalPushType, schedule nothing.
            if (pushType == LocalPushType.None)
                return;

            int maxTicket = TicketManager.TicketTypeMaxCount(_ticketType);
            int ticket = Engine.Engine.Instance.TicketManager.GetTicketCount(_ticketType);
            // A full stock needs no refill reminder.
            if (ticket >= maxTicket)
                return;

            // Delay until the stock is full: the time left for the next ticket plus one issue
            // interval for each further ticket still missing. Example: max 5, count 2, 300 s to
            // the next ticket and 600 s per ticket gives 300 + 600 × (5 − 3) = 1500 s. Math.Max
            // keeps the multiplier at zero when only one ticket is missing.
            int remain = Engine.Engine.Instance.TicketManager.GetRemainSec(_ticketType) + TicketManager.TicketTypeIssueSec(_ticketType) * Math.Max((maxTicket - (ticket + 1)), 0);
            AddLocalPush(pushType, remain);
        }

        public void AddLocalPushTicket(UserTicketType _ticketType)
        {
            // The push type is always the one mapped from TicketType.PVE (StageTicket), whatever
            // user ticket type is passed; only the counts and timers come from _ticketType.
            LocalPushType pushType = GetTicketTypeToLocalPushType(TicketType.PVE); ;
            if (pushType == LocalPushType.None)
                return;

            int maxTicket = TicketManager.UserTicketTypeMaxCount(_ticketType);
            int ticket = Engine.Engine.Instance.TicketManager.GetUserTicketCount(_ticketType);
            if (ticket >= maxTicket)
                return;

            // Same full-stock delay as the TicketType overload, using the user ticket count, timer
            // and issue interval.
            int remain = Engine.Engine.Instance.TicketManager.GetUserTicketRemainSec(_ticketType) + TicketManager.UserTicketTypeIssueSec(_ticketType) * Math.Max((maxTicket - (ticket + 1)), 0);
            AddLocalPush(pushType, remain);
        }

        public void AddLocalPushRestExp(int _remainSec)
        {
            // Goes through the same option-bit and alarm-time filters as every other reminder.
            AddLocalPush(LocalPushType.RestExp, _remainSec);
        }

        public void AddLocalPush(LocalPushType _pushType, int _remainSec)
        {
            // Types whose option bit is off are dropped. None, Setting and TreasureBoxes also stop
            // here because IsEnableLocalPushOption reports false for them.
            if (!IsEnableLocalPushOption(_pushType))
                return;

            string pushTitle, pushMsg;
            pushTitle = pushMsg = string.Empty;

            // A false return means the type has no message text, and nothing is scheduled.
            if(SetLocalPushMsg(_pushType, out pushTitle, out pushMsg))
            {
                // The global alarm setting decides by fire time. None and Night_Reception schedule
                // nothing. DayTime_Reception keeps only reminders that fire at hours 8 through 21.
                // Any other value schedules with no time check.
                switch ((AlarmInfo)Options.PushAlarm)
                {
                    case default(AlarmInfo):
                    case AlarmInfo.None:
                    case AlarmInfo.Night_Reception:
                        return;
                    case AlarmInfo.DayTime_Reception:
                        DateTime moment = DateTime.Now;
                        // Fire time is local now plus the delay. For example, 20:30 plus 7200 s is
                        // 22:30, hour 22, so it is dropped, while a fire time of 21:59 (hour 21)
                        // passes.
                        moment = moment.AddSeconds(_remainSec);
                        if (moment.Hour < 8 || moment.Hour > 21)
                            return;
                        break;
                }

                // Coop and guild battle reminders get message text but are never handed to the
                // platform.
                if (_pushType == LocalPushType.CoopTicket || _pushType == LocalPushType.GuildBattleTicket )
                    return;

                GoogleHandler.AddLocalPush(_pushType, _remainSec, pushTitle, pushMsg);
            }            
        }

        public void CancelLocalPush(LocalPushType _pushType)
        {
            GoogleHandler.CancelLocalPush(_pushType);
        }

        /// <summary>
        /// Rebuilds every reminder. It first cancels every type except None, Setting and
        /// TreasureBoxes, and RestExp while its option is on, then schedules again from the
        /// current ticket and chest state. Calling it twice gives the same result.
        /// </summary>
        public void UpdateLocalPush()
        {
            //HOTFIX: If AddLocalPush I always cancel pushmessages.
            foreach (LocalPushType _value in Enum.GetValues(typeof(LocalPushType)))
            {
                // The single chest types TreasureBox01 to 03 are still cancelled here and re-added
                // below. RestExp is kept while enabled because it is scheduled through
                // AddLocalPushRestExp, and this method does not recompute it.
                if (_value == LocalPushType.None || _value == LocalPushType.Setting || _value == LocalPushType.TreasureBoxes
                    || (_value == LocalPushType.RestExp && IsEnableLocalPushOption(_value)))
                {
                    continue;
                }
                CancelLocalPush(_value);
            }

            AddLocalPushTicket(UserTicketType.PVE);
            // UserTicketType.PVE and TicketType.PVE both end up as StageTicket, so that push type
            // is requested twice in a row.
            AddLocalPushTicket(TicketType.PVE);
            AddLocalPushTicket(TicketType.COOP);
            AddLocalPushTicket(TicketType.DEFENCE);
            AddLocalPushTicket(TicketType.PVP);

            int remainTreasureTime = -1;
            for (int i = 0; i < 3; ++i)
            {
                // The three values are TreasureBox01's value times 1, 2 and 4, so the chest types
                // are taken to be adjacent bit flags starting at TreasureBox01.
                LocalPushType treasureUnit = (LocalPushType)((int)LocalPushType.TreasureBox01 * (1 << i));
                remainTreasureTime = Engine.Engine.Instance.TreasureChestManager.GetRemainTime(treasureUnit);
                // Negative times skip the chest; a time of zero still schedules.
                if (remainTreasureTime > -1)
                {
                    AddLocalPush(treasureUnit, remainTreasureTime);
                }
            }
        }

        private bool SetLocalPushMsg(LocalPushType _pushType, out string _title, out string _msg)
        {
            // All supported types share the notice title; the default branch clears it again.
            _title = UIStringDatas.GetString(UIStringDatas.StringData.PushTitleNotice);
            
            switch (_pushType)
            {                        
                case LocalPushType.RestExp:
                    _msg = UIStringDatas.GetString(UIStringDatas.StringData.DispatchFinishPushTxt);
                    break;

                //Battle Tickets
                case LocalPushType.StageTicket:
                    _msg = UIStringDatas.GetString(UIStringDatas.StringData.PushforConquestTicketNotice);
                    break;
                case LocalPushType.CoopTicket:
                    // The challenge-ticket types share one format string and pass the content name
                    // as its first format argument.
                    _msg = string.Format(UIStringDatas.GetString(UIStringDatas.StringData.PushforChallengeTicketNotice),
                        UIStringDatas.GetString(UIStringDatas.StringData.Raid));
                    break;
                case LocalPushType.PvPLeagueTicket:
                    _msg = string.Format(UIStringDatas.GetString(UIStringDatas.StringData.PushforChallengeTicketNotice), 
                        UIStringDatas.GetString(UIStringDatas.StringData.LeagueBattle));
                    break;
                case LocalPushType.FreeForAllTicket:
                    _msg = string.Format(UIStringDatas.GetString(UIStringDatas.StringData.PushforChallengeTicketNotice), 
                        UIStringDatas.GetString(UIStringDatas.StringData.FreeForAll));
                    break;
                case LocalPushType.DefenceTicket:
                    _msg = string.Format(UIStringDatas.GetString(UIStringDatas.StringData.PushforChallengeTicketNotice), 
                        UIStringDatas.GetString(UIStringDatas.StringData.AbyssDungeon));
                    break;
                case LocalPushType.GuildBattleTicket:
                    _msg = string.Format(UIStringDatas.GetString(UIStringDatas.StringData.PushforChallengeTicketNotice), 
                        UIStringDatas.GetString(UIStringDatas.StringData.GuildBattleLabel));
                    break;

                case LocalPushType.TreasureBox01:
                case LocalPushType.TreasureBox02:
                case LocalPushType.TreasureBox03:
                    _msg = UIStringDatas.GetString(UIStringDatas.StringData.TreasureBoxPush);
                    break;

                // Types without a case, including None, Setting and TreasureBoxes, get empty
                // strings and false, so AddLocalPush schedules nothing.
                default:
                    _title = string.Empty;
                    _msg = string.Empty;
                    return false;                              
            }
            return true;
        }

        /// <summary>
        /// FREE_FOR_ALL and GUILD_BATTLE have mappings here, but UpdateLocalPush only passes PVE,
        /// COOP, DEFENCE and PVP.
        /// </summary>
        private LocalPushType GetTicketTypeToLocalPushType(TicketType _ticketType)
        {
            LocalPushType returnType;

            switch (_ticketType)
            {
                case TicketType.PVE:
                    returnType = LocalPushType.StageTicket;
                    break;
                case TicketType.COOP:
                    returnType = LocalPushType.CoopTicket;
                    break;
                case TicketType.DEFENCE:
                    returnType = LocalPushType.DefenceTicket;
                    break;
                case TicketType.PVP:
                    //Common ticketType to League ticketType
                    returnType = LocalPushType.PvPLeagueTicket;
                    break;
                case TicketType.FREE_FOR_ALL:
                    returnType = LocalPushType.FreeForAllTicket;
                    break;
                case TicketType.GUILD_BATTLE:
                    returnType = LocalPushType.GuildBattleTicket;
                    break;
                default:
                    returnType = LocalPushType.None;
                    break;
            }

            return returnType;
        }

        public void InitLocalPushOption()
        {
            // Reloads stored data first, so LocalPushOptions reflects what was last saved.
            LocalDataContainer.LoadFormData();
            LocalPushOptions = LocalDataContainer.LocalPushOptions;
        }

        public void SetLocalPushOption(LocalPushType _pushType, bool _isEnable)
        {
            // Unsupported types are only logged in the editor; processing continues below.
            if (_pushType == LocalPushType.None
                || _pushType == LocalPushType.Setting
                || _pushType == LocalPushType.TreasureBoxes)
            {
                Util.EditorLogError(string.Format("{0} is not supported value", _pushType.ToString()));
            }

            // The flag is added or subtracted only when the requested state differs from the
            // current one, so repeating a call never adds it twice. For example, mask 5 with flag
            // 2 enabled becomes 7, and disabling flag 4 then gives 3.
            if (_isEnable != IsEnableLocalPushOption(_pushType))
            {
                LocalPushOptions += IsEnableLocalPushOption(_pushType) ? -1 * (int)_pushType : (int)_pushType;
            }            

            // The mask is saved on every call, even when unchanged, and then each reminder is
            // rebuilt under it.
            LocalDataContainer.LocalPushOptions = LocalPushOptions;
            LocalDataContainer.SaveData();

            UpdateLocalPush();
        }

        public bool IsEnableLocalPushOption(LocalPushType _pushType)
        {
            if (_pushType == LocalPushType.None 
                || _pushType == LocalPushType.Setting
                || _pushType == LocalPushType.TreasureBoxes)
            {
                Util.EditorLogError(string.Format("{0} is not supported value", _pushType.ToString()));
                return false;
            }

            // Any overlap with the mask counts as enabled, so a type whose value spans several
            // bits is on if any one of them is set.
            return (LocalPushOptions & (int)_pushType) > 0 ? true : false;
        }

        private bool IsMultiTypeLocalPush(LocalPushType _pushType)
        {
            // True only for the three single chest types.
            if (_pushType == LocalPushType.TreasureBox01
                || _pushType == LocalPushType.TreasureBox02
                || _pushType == LocalPushType.TreasureBox03)
            {
                return true;
            }
            return false;
        }
    }
}
