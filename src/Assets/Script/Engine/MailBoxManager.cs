/*
 * Keeps the client's mailbox as lists of mail grouped by category, with each mail type mapped to
 * one category through MailTypeToMailBoxCategory. Refresh and ReFresh fill the lists from server
 * data, Get and the count methods read them, and ReceiveMail and DeleteMailBoxInfo remove single
 * mails by number. Update is called with frame time. It turns elapsed time into whole seconds and
 * counts down the remaining time of every non-permanent mail, removing mails whose time has run
 * out.
 */
using System;
using System.Collections.Generic;
using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
    public class MailBoxManager
    {
        public MailBoxManager()
        {
        }

        /// <summary>
        /// Lists are created per category only when first needed, so a category that never received
        /// mail has no entry at all and readers must handle a missing key.
        /// </summary>
        private readonly Dictionary<MailBoxCategory, List<MailBoxInfo>> m_mailBoxCategory = new Dictionary<MailBoxCategory, List<MailBoxInfo>>();

        /// <summary>
        /// Fraction of a second carried over between Update calls.
        /// </summary>
        private float m_flowTime = 0;

        public void Clear()
        {
            m_mailBoxCategory.Clear();
        }

        public void Update(float deltaTime)
        {
            m_flowTime += deltaTime;

            // Only whole seconds are passed on and the fraction is kept: with 0.7 left over and a
            // frame of 0.6, m_flowTime is 1.3, so one second ticks and 0.3 carries to the next
            // call.
            if (m_flowTime >= 1f)
            {
                int tickTime = (int)Math.Floor(m_flowTime);
                m_flowTime -= tickTime;

                TotalMailsFlowTime(tickTime);
            }
        }
        public void Refresh(MailBoxInfo[] infos)
        {
            // Only the Auction list is emptied before adding; mails already in the other
            // categories stay, and the new ones are appended to them.
            ClearMailBoxCategoryAuction();
            for (int i = 0; i < infos.Length; i++)
            {
                var item = infos[i];
                AddToCategory(MailTypeToMailBoxCategory(item.MailType), item);

            }
        }
        public void ReFresh(MailBoxInfo info)
        {
            // The Auction list is emptied even when the given mail belongs to another category.
            ClearMailBoxCategoryAuction();
            AddToCategory(MailTypeToMailBoxCategory(info.MailType), info);
        }
        public void ClearMailBoxCategoryAuction()
        {
            List<MailBoxInfo> info;
            // Creates the Auction list if it is missing, so after this call
            // Get(MailBoxCategory.Auction) does not return null.
            if (!m_mailBoxCategory.TryGetValue(MailBoxCategory.Auction, out info))
            {
                info = new List<MailBoxInfo>();
                m_mailBoxCategory.Add(MailBoxCategory.Auction, info);
            }
            info.Clear();
        }

        public static MailBoxCategory MailTypeToMailBoxCategory(MailType type)
        {
            switch (type)
            {
                case MailType.PVE_TICKET:
                case MailType.DEFENCE_TICKET:
                case MailType.FFA_TICKET:
                case MailType.LEAGUE_TICKET:
                case MailType.RAID_TICKET:
                case MailType.GUILDBATTLE_TICKET:
                    return MailBoxCategory.Tickets;
                case MailType.ItemPackage:
                case MailType.Level_ItemPackage:
                case MailType.StackItem:
                case MailType.NickNameChange:
                case MailType.JewerlySelection:
                case MailType.SelectedItem:
                case MailType.UserNameChange:
                    return MailBoxCategory.Gachas;

                case MailType.Auction_Item:
                case MailType.Auction_StackItem:
                case MailType.Auction_Gem:
                    return MailBoxCategory.Auction;
            }

            // Any mail type not listed above lands in Presents.
            return MailBoxCategory.Presents;
        }
        private void AddToCategory(MailBoxCategory category, MailBoxInfo mailInfo)
        {
            List<MailBoxInfo> _List;

            if (!m_mailBoxCategory.TryGetValue(category, out _List))
            {
                _List = new List<MailBoxInfo>();
                m_mailBoxCategory.Add(category, _List);
            }

            _List.Add(mailInfo);
        }
        public List<MailBoxInfo> Get(MailBoxCategory data)
        {

            List<MailBoxInfo> c;
            if (!m_mailBoxCategory.TryGetValue(data, out c))
            {
                return null;
            }
            // Returns the stored list itself rather than a copy, so a caller that changes it
            // changes the mailbox.
            return m_mailBoxCategory[data];
        }


        public void ReceiveMail(MailType category, long mailNo)
        {
            // Maps the mail type to its category and forwards to the category overload.
            ReceiveMail(MailTypeToMailBoxCategory(category), mailNo);
        }


        public void DeleteMailBoxInfo(MailBoxCategory data, long mailNo)
        {
            var categoryLists = Get(data);

            for (int i = 0; i < categoryLists.Count; ++i)
            {
                if (categoryLists[i].MailNO == mailNo)
                    categoryLists.RemoveAt(i);
            }
        }

        public void ReceiveMail(MailBoxCategory category, long mailNo)
        {
            var categoryLists = Get(category);
            for (int i = 0; i < categoryLists.Count; ++i)
            {
                if (categoryLists[i].MailNO == mailNo)
                    categoryLists.Remove(categoryLists[i]);
            }

            m_mailBoxCategory[category] = categoryLists;
        }


        public int GetTotalMailCount()
        {
            int count = 0;
            // Walks every MailBoxCategory value and adds the size of each list that exists;
            // categories never filled count as zero.
            var types = (MailBoxCategory[])System.Enum.GetValues(typeof(MailBoxCategory));

            for (int i = 0; i < types.Length; ++i)
            {
                List<MailBoxInfo> _List = new List<MailBoxInfo>();

                if (m_mailBoxCategory.TryGetValue(types[i], out _List))
                    count += _List.Count;
            }

            return count;
        }

        public int GetMailTypeCount(MailBoxCategory type)
        {
            List<MailBoxInfo> _List = new List<MailBoxInfo>();

            if (m_mailBoxCategory.TryGetValue(type, out _List))
                return _List.Count;

            return 0;
        }


        void TotalMailsFlowTime(int value)
        {
            var categorys = (MailBoxCategory[])System.Enum.GetValues(typeof(MailBoxCategory));

            // Collects every mail into one separate list first, so removing expired mail from the
            // category lists does not shift the loop over data.
            List<MailBoxInfo> data = new List<MailBoxInfo>();

            for (int j = 0; j < categorys.Length; ++j)
            {
                List<MailBoxInfo> _List = new List<MailBoxInfo>();

                if (m_mailBoxCategory.TryGetValue(categorys[j], out _List))
                    data.AddRange(_List);
            }

            for (int i = 0; i < data.Count; ++i)
            {
                // Permanent mail never counts down. Other mail loses the elapsed seconds while
                // RemainSec is above 1; once it is 1 or less, the mail is removed by category and
                // number. With RemainSec 3 and one-second ticks it goes to 2, then 1, and is
                // removed on the third tick.
                if (data[i].PeriodType != PeriodType.Permanent)
                    if (data[i].RemainSec > 1)
                    {
                        data[i].RemainSec -= value;
                    }
                    else
                    {
                        DeleteMailBoxInfo(MailTypeToMailBoxCategory(data[i].MailType), data[i].MailNO);
                    }
            }
        }
    }
}
