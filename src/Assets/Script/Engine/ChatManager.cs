/*
 * Keeps the chat history for every channel in one static table shared by all ChatManager
 * instances, with each channel's list ordered newest first and capped at a size set per channel.
 * Network handlers turn village, whisper, item, guild and multi-battle packets into entries
 * through the Add methods, which all pass through AddChat for word filtering, block checks,
 * trimming, events and the unread alarm. Readers use GetChatEnumerator to merge several channels
 * into one stream by globalIndex, and GetMultipleTypesChats turns that stream into render records
 * and marks them read. A village history packet rebuilds the village list, keeps entries not
 * marked for clearing, and sorts it again by regDate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.Engine
{
    public class ChatManager
    {
        public const string CHAT_SUBSTITUTION_TEXT = "***";
        public const int MAX_CAPACITY = 100;

        /// <summary>
        /// Static, so every ChatManager shares the same logs, and constructing a new manager resets
        /// them through ClearLogs. Each list holds its newest entry at index 0 because AddChat
        /// inserts at the front.
        /// </summary>
        private static readonly Dictionary<ChatType, List<ChatLog>> m_dicAllLogs = new Dictionary<ChatType, List<ChatLog>>();

        /// <summary>
        /// Capacity per channel, used by AddChat's trimming; every channel here is 100. A channel
        /// that AddChat writes to needs an entry here as well as a list in m_dicAllLogs.
        /// </summary>
        private static readonly Dictionary<ChatType, int> logMaxCount = new Dictionary<ChatType, int>
        {
            {ChatType.Village,100 },
            {ChatType.Guild, 100 },
            {ChatType.Whisper, 100 },
            {ChatType.ServerNotice, 100 },
            {ChatType.System, 100 },
            {ChatType.Party, 100 },
            {ChatType.Adventure, 100 },
            {ChatType.Combat, 100 },
            {ChatType.MultiField, MAX_CAPACITY },
            {ChatType.MultiDungeon, MAX_CAPACITY },
        };

        /// <summary>
        /// Raised with the entry just inserted at the front of its channel, after trimming and
        /// before the unread alarm is checked.
        /// </summary>
        public event Action<ChatLog> OnAddedChat;
        public event Action<string> OnNoticeChat;
        public event Action<bool> OnNewChat;        // 새로운 메시지 생성 알림(true: fire, false: clear)

        public string WhisperTarget { set { m_whisperTarget = value; } get { return m_whisperTarget; } }
        public string WhisperMessage {
            set { m_whisperMessage = value; }
            get { return m_whisperMessage; }
        }

        WaitingRoomCreatureHandler m_waitingRoomCreatureHandler = new WaitingRoomCreatureHandler();

        public WaitingRoomCreatureHandler WaitingRoomCreatureHandler { get { return m_waitingRoomCreatureHandler; } }

        /// <summary>
        /// ClearLogs with no arguments replaces the shared lists, dropping anything earlier
        /// instances stored; the block data loaded next is what IsBlockedUser checks in AddChat and
        /// GetMultipleTypesChats.
        /// </summary>
        public ChatManager()
        {
            ClearLogs();
            BlockUsers.LoadFromData();
        }

        /// <summary>
        /// Merges the selected channels by repeatedly comparing the current heads of all non-empty
        /// channel enumerators, yielding the one with the largest globalIndex and advancing only
        /// that enumerator. For example, Village heads 9 then 5 and Guild heads 7 then 3 yield 9,
        /// 7, 5, 3. On equal globalIndex the later enumerator in the list wins. Null or empty input
        /// yields nothing. The lists must not be changed while this runs, since List enumerators
        /// throw once their list is modified.
        /// </summary>
        static IEnumerator<ChatLog> GetChatEnumerator(ICollection<ChatType> types)
        {
            if (types == null || types.Count == 0) yield break;

            List<IEnumerator<ChatLog>> its = new List<IEnumerator<ChatLog>>();
            foreach (var type in types)
            {
                // ChatType.All discards the channels gathered so far, takes every stored channel
                // and stops reading the rest of types.
                if (type == ChatType.All)
                {
                    its.Clear();
                    foreach (var logsPair in m_dicAllLogs)
                    {
                        var it = logsPair.Value.GetEnumerator();
                        // Only enumerators already moved onto an element are kept, so empty
                        // channels are never compared and Current is valid in the merge loop
                        // below.
                        if (it.MoveNext()) its.Add(it);
                    }
                    break;
                }
                else
                {
                    if (m_dicAllLogs.ContainsKey(type))
                    {
                        var it = m_dicAllLogs[type].GetEnumerator();
                        if (it.MoveNext()) its.Add(it);
                    }
                    else
                    {
                        UnityEngine.Debug.LogWarning("Unknown chatType: " + type);
                    }
                }
            }

            while (its.Count > 0)
            {
                var lastestIt = its[0];

                for (int i = 1; i < its.Count; ++i)
                {
                    if (lastestIt.Current.globalIndex <= its[i].Current.globalIndex)
                    {
                        lastestIt = its[i];
                    }
                }

                yield return lastestIt.Current;

                // An exhausted enumerator leaves the set; the loop ends when every channel is
                // drained.
                if (!lastestIt.MoveNext()) its.Remove(lastestIt);
            }
        }

        #region ChatPacket 
        /// <summary>
        /// Returns the sender details of the first entry in the merged stream, the one with the
        /// highest globalIndex, whose display name equals creatureName, searching the six player
        /// channels. With no match the outputs are UserID.Invalid, ClassID.Invalid and null, and
        /// the result is false.
        /// </summary>
        public bool FindUserIDClassID(string creatureName, out UserID uid, out ClassID cid, out string targetUserName)
        {
            var it = GetChatEnumerator(new ChatType[] { ChatType.Village, ChatType.Party, ChatType.Whisper, ChatType.Guild, ChatType.Adventure, ChatType.Combat });
            while (it.MoveNext())
            {
                if (it.Current.from == creatureName)
                {
                    uid = it.Current.fromUid;
                    cid = it.Current.fromCid;
                    targetUserName = it.Current.fromUserName;
                    return true;
                }
            }
            uid = UserID.Invalid;
            cid = ClassID.Invalid;
            targetUserName = null;
            return false;
        }
        #endregion ChatPacket 

        /// <summary>
        /// Checks the sender's raw UserID against the block list loaded in the constructor.
        /// </summary>
        public static bool IsBlockedUser(ChatLog log)
        {
            return BlockUsers.IsBlockUser(log.fromUid.RawValue);
        }

        /// <summary>
        /// Searches the Village channel, where item notifications are added.
        /// </summary>
        public InventoryItem FindAcquiredNotifyItem(long globalIndex)
        {
            // Linear scan for the entry with this globalIndex; returns null when none matches or
            // when the matching entry carries no item.
            foreach(var a in m_dicAllLogs[ChatType.Village])
            {
                if (a.globalIndex == globalIndex) return a.item;
            }
            return null;
        }

        #region AddChat
        /// <summary>
        /// With no arguments, rebuilds every channel list from scratch. Otherwise it empties
        /// every existing channel not named in keepChatTypes and leaves the named ones intact.
        /// </summary>
        public void ClearLogs(params ChatType[] keepChatTypes)
        {
            // A call with no arguments gets an empty params array, not null, so this branch runs
            // and every channel gets a new empty list.
            if (keepChatTypes.Length == 0)
            {
                m_dicAllLogs.Clear();
                m_dicAllLogs.Add(ChatType.Village, new List<ChatLog>());
                m_dicAllLogs.Add(ChatType.Guild, new List<ChatLog>());
                m_dicAllLogs.Add(ChatType.Whisper, new List<ChatLog>());
                m_dicAllLogs.Add(ChatType.ServerNotice, new List<ChatLog>());
                m_dicAllLogs.Add(ChatType.System, new List<ChatLog>());
                m_dicAllLogs.Add(ChatType.Party, new List<ChatLog>());
                m_dicAllLogs.Add(ChatType.Adventure, new List<ChatLog>());
                m_dicAllLogs.Add(ChatType.Combat, new List<ChatLog>());
                m_dicAllLogs.Add(ChatType.MultiField, new List<ChatLog>());
                m_dicAllLogs.Add(ChatType.MultiDungeon, new List<ChatLog>());
            }
            else
            {
                // Only list contents are cleared here; the dictionary itself is not modified, so
                // enumerating it while clearing is allowed.
                foreach (var type in m_dicAllLogs)
                {
                    bool isExist = false;
                    for (int i = 0; i < keepChatTypes.Length; ++i)
                    {
                        if (keepChatTypes[i] == type.Key)
                        {
                            isExist = true;
                            break;
                        }
                    }
                    if (isExist == false)
                        type.Value.Clear();
                }
            }
        }

        /// <summary>
        /// to가 빈칸이면 퍼블릭 채팅
        /// </summary>
        /// <param name="type">채팅 종류</param>
        private ChatLog AddChat(
            ChatType type,
            string chat,
            string from,
            string to,
            UserID? fromUid,
            ClassID? fromCid ,
            long regDate = 0,
            bool isHistory = false,
            string fromUserName = null,
            ServerLibrary.Packets.ItemMessageType itemMsgType_ = ItemMessageType.Shop,
            InventoryItem item = null,
            bool isClear = true)
        {
            if (!m_dicAllLogs.ContainsKey(type))
            {
                Debug.LogError("logs don't have ChatType: " + type);
            }

            // Null or empty text, sender and recipient become string.Empty, so the ChatLog never
            // stores null for them.
            if (string.IsNullOrEmpty(chat))
                chat = string.Empty;

            if (string.IsNullOrEmpty(from))
                from = string.Empty;

            if (string.IsNullOrEmpty(to))
                to = string.Empty;

            // Server notices and system lines skip the word filter; text on every other channel
            // goes through UnusableWorldTable.ReplaceText with "***" as the substitute.
            if(type != ChatType.ServerNotice && type != ChatType.System) UnusableWorldTable.ReplaceText(ref chat, CHAT_SUBSTITUTION_TEXT);

            var chatLog = new ChatLog(type, chat, from, to, Time.time, fromUid, fromCid, fromUserName, regDate, isClear);
            chatLog.itemMsgType = itemMsgType_;
            chatLog.item = item;

            // The block check comes after construction because it reads fromUid from the log; a
            // blocked sender's message is dropped, nothing is stored or raised, and the caller
            // gets null.
            if (IsBlockedUser(chatLog)) return null;

            // History entries count as already read, so on their own they never set off the
            // new-chat alarm.
            if (isHistory)
                chatLog.isRead = true;

            // Trims the list to one below capacity before the insert, so it holds at most
            // logMaxCount entries afterwards; the oldest entries sit at the end and are the ones
            // removed. With capacity 100 and 100 entries, start 99 and count 1 remove the last
            // entry; with 50 entries, start clamps to 50 and count to 0, so nothing is removed.
            m_dicAllLogs[type].RemoveRange( //type의 리스트엔 index 마지막 남은 갯수 이상이면 모두 삭제,
                Mathf.Clamp(logMaxCount[type] - 1, 0, m_dicAllLogs[type].Count),
                Mathf.Clamp(m_dicAllLogs[type].Count - (logMaxCount[type] - 1), 0, m_dicAllLogs[type].Count));

            m_dicAllLogs[type].Insert(0, chatLog);
            if (OnAddedChat != null)
                OnAddedChat(m_dicAllLogs[type][0]);

            // The alarm fires whenever any entry in this channel is still unread, not only the one
            // just added.
            if (HasNewChat(type))
                SetNewAlarm(true);

            // History loads skip the per-message UI sort, so the history handler can sort once
            // after the whole batch.
            if (!isHistory)
            {
                ChatDialog uiChat = Engine.Instance.UIContainer.GetChatDialog;
                uiChat.SortChat();
            }

            return chatLog;
        }

        /// <summary>
        /// Returns the stored entry, or null when the sender is blocked; the chat handlers use this
        /// to decide whether to show a speech bubble.
        /// </summary>
        public ChatLog AddPublicChat(ChatType type, string chat, string from, UserID fromUid, ServerLibrary.Packets.ClassID fromCid, long regDate, bool isHistory)
        {
            return AddChat(type, chat, from, null, fromUid, fromCid, regDate, isHistory);
        }

        public void AddWhisperChat(string chat, string from, string to, UserID fromUid, ClassID fromCid, string fromUserName)
        {
            // Whispers are stamped with the local Unix time instead of a server date and are never
            // treated as history.
            AddChat(ChatType.Whisper, chat, from, to, fromUid, fromCid, Util.GetUnixTimeNow(), false, fromUserName);
        }

        public void AddSystemChat(string chat)
        {
            // System lines use a localized sender name and carry no sender IDs.
            AddChat(ChatType.System, chat, UIStringDatas.GetStringData(UIStringDatas.StringData.SystemChatName), null, null, null, Util.GetUnixTimeNow(), false);
        }
        public void AddServerNotice(string chat)
        {
            AddChat(ChatType.ServerNotice, chat, UIStringDatas.GetStringData(UIStringDatas.StringData.ServerNoticeChatName), null, null, null, Util.GetUnixTimeNow(), false);
        }

        public void AddItemAccquiredNotification(UserID uid, ClassID cid, string userName, 
            string creatureName, ItemMessageType itemMsgType, 
            InventoryItem item)
        {
            // A null item adds nothing.
            if (null == item) return;

            // This key is read before AddChat creates the new ChatLog and is built into the
            // notification text.
            var fromUserAddinString = ChatLog.nextAutomaticIncresementKey;

            string chat = ChatLog.MakeItemNotificationString(fromUserAddinString, userName, creatureName, uid, cid, itemMsgType, item);

            // isClear is false, so this entry survives a village history reload, which copies such
            // entries back in.
            AddChat(ChatType.Village, chat, creatureName, 
                null, uid, cid, Util.GetUnixTimeNow(), 
                false, userName, itemMsgType, item, false);
        }


        /// <summary>
        /// Walks the merged stream and copies up to maxCount entries into ChatRenderer records,
        /// marking each copied entry read. MoveNext is called before the count test, so the stream
        /// moves one step further when the limit is reached. Blocked senders are skipped and give
        /// their count back: maxCount 2 over entries A, blocked B and C returns A and C.
        /// </summary>
        public List<ChatRenderer> GetMultipleTypesChats(ICollection<ChatType> types, int maxCount, bool useBBCode, bool insertTypeName, string whisperName = null)
        {
            List<ChatRenderer> chats = new List<ChatRenderer>();

            var it = GetChatEnumerator(types);

            if (!types.Contains(ChatType.Whisper))
                whisperName = null;

            while (it.MoveNext() && maxCount-- > 0)
            {
                // The block check runs again at read time against the current block list, so
                // stored entries can still be hidden here.
                if (IsBlockedUser(it.Current))
                {
                    maxCount++;
                    continue;
                }

                ChatRenderer chatRender = new ChatRenderer();
                chatRender.userID = it.Current.fromUid;
                chatRender.classID = it.Current.fromCid;
                chatRender.Message = it.Current.chat;
                chatRender.userName = it.Current.from;
                chatRender.regDate = it.Current.regDate;
                chatRender.toUserName = it.Current.to;

                it.Current.isRead = true;
                chats.Add(chatRender);
            }
            return chats;
        }

        private IEnumerable<ChatRenderer> GetChats(ChatType type, int maxCount, bool useBBCode, bool insertTypeName, string whisperName = null)
        {
            return GetMultipleTypesChats(new ChatType[] { type }, maxCount, useBBCode, insertTypeName, whisperName);
        }

        /// <summary>
        /// An unknown channel reports no new chat; otherwise the scan returns true at the first
        /// unread entry.
        /// </summary>
        public bool HasNewChat(ChatType eType)
        {
            if (m_dicAllLogs.ContainsKey(eType) == false)
                return false;

            List<ChatLog> values = m_dicAllLogs[eType];
            for (int i = 0; i < values.Count; ++i)
            {
                if (values[i].isRead == false)
                    return true;
            }
            return false;
        }
        #endregion

        #region Network
        
        /// <summary>
        /// Returns true when the packet is one of the four village chat packets and was handled, or
        /// false so the caller can route it elsewhere.
        /// </summary>
        public bool ProcessVillagePacket(IPacket packet)
        {
            if (packet.ID == PacketID.VillageChat)
            {
                OnVillageChat(packet as VillageChatPacket);
            }
            else if (packet.ID == PacketID.WhisperNotify)
            {
                WhisperNotifyRecieve(packet as WhisperNotifyPacket);
            }
            else if (packet.ID == PacketID.VillageUserItemMessage)
            {
                OnVillageUserItemMessage(packet as VillageUserItemMessagePacket);
            }
            else if (packet.ID == PacketID.VillageChatHistoryConfirm)
            {
                // The cast selects the history overload of OnVillageChat by its static type.
                OnVillageChat(packet as ServerLibrary.Packets.VillageChatHistoryConfirmPacket);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same contract as ProcessVillagePacket, for the guild, multi-battle and party chat
        /// packets.
        /// </summary>
        public bool ProcessGameServerPacekt(IPacket packet)
        {

            if (packet.ID == PacketID.GuildChattingNotify)
            {
                    OnGuildChat(packet as ServerLibrary.Packets.Guild.GuildChattingNotifyPacket);
            }
            else if (packet.ID == PacketID.MultiBattleChat)
            {
                OnMultiBattleChat(packet as ServerLibrary.Packets.MultiBattleChatPacket);
            }
            else if (packet.ID == PacketID.PartyChatFromServerNotify)
            {
                NotifyPartyChat(packet as ServerLibrary.Packets.PartyChatFromServerNotifyPacket);
            }
            else
            {
                return false;
            }

            return true;
        }

        void OnVillageChat(VillageChatPacket packet)
        {
            CreatureScript user = Engine.Instance.CreatureRepository.Get(packet.NetID);
            ChatLog tempChat = AddPublicChat(ChatType.Village, packet.Msg, packet.Name, packet.UserID, packet.ClassID, packet.RegDate, false);
            // A bubble appears only when the message was stored, meaning the sender was not
            // blocked, and the speaking creature exists in the repository.
            if (tempChat != null && user != null)
                OnShowSpeechBubble(user, tempChat.GetChatString(true, false, false));
        }

        /// <summary>
        /// Keeps the village entries with isClear false, such as item notifications, before
        /// ClearLogs empties every channel not named in its list, which includes Village, Guild,
        /// Party, MultiField and MultiDungeon.
        /// </summary>
        void OnVillageChat(VillageChatHistoryConfirmPacket historyPacket)
        {
            // NOTE: 임시 로그보관
            List<ChatLog> tempChats = new List<ChatLog>(m_dicAllLogs[ChatType.Village].Where(x => x.isClear == false));
            ClearLogs(ChatType.Whisper, ChatType.Adventure, ChatType.All, ChatType.Combat, ChatType.ServerNotice, ChatType.System);
            // Reverses the packet's own array in place. Each add inserts at the front, so the last
            // element added ends up at index 0; after the reversal the packet's original first
            // element ends up first.
            Array.Reverse(historyPacket.VillageChatPacket);
            foreach (var packet in historyPacket.VillageChatPacket)
            {
                // isHistory true marks each entry read and skips the per-message UI sort.
                AddPublicChat(ChatType.Village, packet.Msg, packet.Name, packet.UserID, packet.ClassID, packet.RegDate, true);
            }
            
            // 임시 보관 로그 mix된후 시간정렬
            foreach (var a in tempChats) AddChat(ChatType.Village, a.chat, a.from, a.to, a.fromUid, a.fromCid, a.regDate, true, a.fromUserName, a.itemMsgType, a.item, a.isClear);
            // Orders the mixed village list by regDate, newest first; List.Sort is not stable, so
            // entries with equal regDate may change their relative order.
            m_dicAllLogs[ChatType.Village].Sort(delegate (ChatLog x, ChatLog y)
            {
                if (x.regDate > y.regDate) return -1;
                else if (x.regDate < y.regDate) return 1;
                else return 0;
            }
            );

            ChatDialog uiChat = Engine.Instance.UIContainer.GetChatDialog;
            // NOTE: 정렬 후 history에 대해서만 불리도록 수정(그 전까지는 히스토리 항목이 맨 아래들어감)
            uiChat.SortChat();
        }

        void OnVillageUserItemMessage(VillageUserItemMessagePacket packet)
        {
            // One notification entry is added per item in the packet.
            for (int i = 0; i < packet.InventoryItems.Length; i++)
            {
                AddItemAccquiredNotification(packet.UserID, packet.ClassID, packet.UserName, packet.CreatureName, packet.ItemMessageType, packet.InventoryItems[i]);
            }
        }

        void OnGuildChat(ServerLibrary.Packets.Guild.GuildChattingNotifyPacket packet)
        {
            // Guild messages are stored with regDate 0.
            AddPublicChat(ChatType.Guild, packet.Msg, packet.CreatureName, packet.UserID, packet.ClassID, 0, false);
        }

        void OnMultiBattleChat(MultiBattleChatPacket packet)
        {
            // Looks for the sender in the creature repository and then in the waiting room;
            // messages from senders found in neither are dropped.
            CreatureScript user = FindUserIncludeWaitingRoom(packet.NetID);
            if (user == null)
            {
                return;
            }

            // Exploration uses the MultiField channel; other combat types use MultiDungeon.
            var chatType = Engine.Instance.CombatType == CombatType.Exploration ? ChatType.MultiField : ChatType.MultiDungeon;
            // Name and IDs come from the found creature rather than the packet, and regDate is the
            // local Unix time.
            ChatLog tempChat = AddPublicChat(chatType, packet.Message, user.Name, user.UserID, new ClassID(user.ClassID), Util.GetUnixTimeNow(), false);

            if (tempChat != null )
                OnShowSpeechBubble(user, tempChat.GetChatString(true, false, false));
        }

        void NotifyPartyChat(PartyChatFromServerNotifyPacket packet)
        {
        }

        /// <summary>
        /// A null creature is ignored; otherwise the message is passed to CreateSpeechBubble with
        /// the fixed value 5.0f.
        /// </summary>
        void OnShowSpeechBubble(CreatureScript user, string message)
        {
            if (user == null)
            {
                return;
            }

            user.CreateSpeechBubble(message, 5.0f);
        }
        #endregion Network

        public void WhisperNotifyRecieve(WhisperNotifyPacket packet)
        {
            // The local player's creature name is recorded as the whisper's recipient.
            string username = Engine.Instance.PlayerInfo.CreatureName;
            AddWhisperChat(packet.Message, packet.SenderCreatureName, username, packet.SenderUserID, packet.SenderClassID, packet.SenderName);
        }

        public void OnNoticeMessage(string message)
        {
            if (OnNoticeChat != null)
                OnNoticeChat(message);
        }

        /// <summary>
        /// AddChat calls this with true when a channel has unread entries; listeners are told
        /// through OnNewChat.
        /// </summary>
        public void SetNewAlarm(bool bNew)
        {
            if (OnNewChat != null)
                OnNewChat(bNew);
        }

        #region Private Methods
        /// <summary>
        /// The creature repository is checked first, so a creature present in both places is taken
        /// from the repository.
        /// </summary>
        CreatureScript FindUserIncludeWaitingRoom(NetID netID)
        {
            var user = Engine.Instance.CreatureRepository.Get(netID);
            if(user != null)
            {
                return user;
            }

            user = WaitingRoomCreatureHandler.Get(netID);
            if(user != null)
            {
                return user;
            }
            return null;
        }

        #endregion Private Methods

        #region Members
        /// <summary>
        /// Backing fields for WhisperTarget and WhisperMessage; this class only stores them.
        /// </summary>
        string m_whisperMessage;
        string m_whisperTarget;
        #endregion Members
    }
}
