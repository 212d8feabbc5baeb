/*
 * Stores one chat message or item notice and renders it as BBCode for the chat UI. Display formats
 * are read once from UIStringDatas into static fields when the class is initialized. GetChatString
 * picks a prefix and a format by chat type, and GetUserLinkString turns the sender into a
 * clickable user link. TryParseUrl splits such a link back into its type and parameters. Rendering
 * also writes isRead, so by default calling GetChatString marks the entry as read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServerLibrary.Packets;
using UnityEngine;

using ClassID = ServerLibrary.Packets.ClassID;

namespace Assets.Script.Engine {
	public class ChatLog {
		/// <summary>
		/// Each instance takes the current counter value and then increments it, so the first log
		/// gets 0, the next 1, and so on. Nothing in this class resets the counter.
		/// </summary>
		public readonly long globalIndex = nextAutomaticIncresementKey++;
		public readonly ChatType type;
		public readonly string chat;
		public readonly string from;
		public readonly string to;
		public readonly float time;
		public readonly UserID fromUid;
		public readonly ClassID fromCid;
		public readonly string fromUserName;
		public ItemMessageType itemMsgType;
		public InventoryItem item;
		public long regDate;
		public bool isRead;
		public bool isClear;

		/// <summary>
		/// Chat Refering Index
		/// </summary>
		public static long nextAutomaticIncresementKey {
			get;
			private set;
		}
		/// <summary>
		/// Links have the form PREFIX.param1.param2. A user link carries the user and class IDs, as
		/// in USER.42.7.
		/// </summary>
		public const char CHAT_LINK_SEPARATOR = '.';
		public const string CHAT_LINK_USER_TYPE_PRIFIX = "USER";
		public const string CHAT_LINK_ITEM_TYPE_PRIFIX = "ITEM";

		public ChatLog(ChatType type_, string chat_, string from_, string to_, float time_, UserID? fromUid_ = null, ClassID? fromCid_ = null, string fromUserName_ = null, long regDate_=0, bool isClear_=true) {
			type = type_;
			chat = chat_;
			from = from_;
			to = to_;
			time = time_;
			// A missing ID becomes Invalid, and GetUserLinkString then shows the name without a
			// link.
			fromUid = fromUid_.HasValue ? fromUid_.Value : UserID.Invalid;
			fromCid = fromCid_.HasValue ? fromCid_.Value : ClassID.Invalid;
			fromUserName = fromUserName_;
			regDate = regDate_;
			isRead = false;
			isClear = isClear_;
		}
		/// <summary>
		/// "USER.42.7" splits into three parts and returns User with parameters {"42","7"}. A bare
		/// "ITEM" returns Item with an empty array. An unknown first part returns None and leaves
		/// parameters null.
		/// </summary>
		public static ChatLinkType TryParseUrl(string link, out string[] parameters) {
			parameters = null;
			if (String.IsNullOrEmpty(link))
				return ChatLinkType.None;
			var components = link.Split(CHAT_LINK_SEPARATOR).ToList();
			switch (components[0]) {
				case CHAT_LINK_USER_TYPE_PRIFIX:
					parameters = new string[components.Count - 1];
					components.CopyTo(1, parameters, 0, components.Count - 1);
					return ChatLinkType.User;
				case CHAT_LINK_ITEM_TYPE_PRIFIX:
					parameters = new string[components.Count - 1];
					components.CopyTo(1, parameters, 0, components.Count - 1);
					return ChatLinkType.Item;
				default:
					return ChatLinkType.None;
			}
		}
		/// <summary>
		/// When you print chat log, call this.
		/// </summary>
		static string MakeBBCodeLink(ChatLinkType linkType, string text, string url = null) {
			// With no url, the display text doubles as the link parameter. Text "Bob" gives
			// [url=USER.Bob][u]Bob[/u][/url].
			if (linkType == ChatLinkType.User) {
				if (String.IsNullOrEmpty(url)) {
					return String.Format(@"[url={0}.{1}][u]{1}[/u][/url]", CHAT_LINK_USER_TYPE_PRIFIX, text);
				}
				else {
					return String.Format(@"[url={0}.{1}][u]{2}[/u][/url]", CHAT_LINK_USER_TYPE_PRIFIX, url, text);
				}
			}
			else if (linkType == ChatLinkType.Item) {
				return String.Format(@"[url={0}.{1}][u]{2}[/u][/url]", CHAT_LINK_ITEM_TYPE_PRIFIX, url, text);
			}
			else {
				// None, or any other link type, throws.
				throw new ArgumentOutOfRangeException("linkType");
			}
		}
		public static string MakeItemNotificationString(
			long globalIndex,
			string username,
			string creaturename,
			UserID uid, 
			ClassID cid, 
			ItemMessageType itemGetType, 
			InventoryItem item) {
				string user = string.Format ("{0}({1})", Util.EscapeBBCode(creaturename), Util.EscapeBBCode(username));
				// This is empty when either ID is Invalid, and MakeBBCodeLink then falls back to
				// the display text as the parameter.
				string idParam = ChatLog.ConcatUserIDClassID (uid, cid);
				string linkUser = ChatLog.MakeBBCodeLink (ChatLinkType.User, user, idParam);

				// The item name is coloured by grade, always looked up as Equip, and closed with
				// [-]. The link parameter is the given index as text.
				string linkItem = ChatLog.MakeBBCodeLink (ChatLinkType.Item, 
					string.Format ("{0}{1}[-]", 
						UIDefines.ItemGradeToColorCode (item.Info.Grade, ItemCategory.Equip),
						item.Name), 
					globalIndex.ToString ());
				
				ItemMessageType itemMsgType = itemGetType;

				// Only Levelup uses the three-argument format, which inserts acquisition text
				// derived from the item level. Every other type uses the two-argument format.
				switch (itemMsgType) {
					case ItemMessageType.Levelup:
						return string.Format (itemAcquiredNotifyLevelUpFormat, 
							linkUser, 
							UIDefines.GetItemAccquiredBy (itemGetType, item.Level),
							linkItem);
					default:
						return string.Format (itemAcquiredNotifyFormat, 
							linkUser, 
							linkItem);
				}

		}

		/// <summary>
		/// IDs 42 and 7 give "42.7".
		/// </summary>
		public static string ConcatUserIDClassID(UserID uid, ClassID cid) {
			if (uid != UserID.Invalid && cid != ClassID.Invalid)
				return String.Format("{0}.{1}", uid.m_id, cid.m_id);
			else
				return String.Empty;
		}
		public string GetChatString(bool isBBCode = false, bool insertTypeName = false, bool overwriteIsRead = true) {
			// isRead is first set to the caller's value and then forced true when the chat window
			// is open on this type's tab. Passing false therefore leaves the entry unread only
			// while that tab is not showing.
			isRead = overwriteIsRead;
		
			var dialog = Engine.Instance.UIContainer.GetChatDialog;
			if (dialog.NowChatWindowState && type == dialog.GetOpenedChatTabType()) {
				isRead = true;
			}
			
            // The plain path returns the raw text with no prefix, stamp substitution or link, but
            // isRead has already been updated.
            if (!isBBCode)
                return chat;

			string prefix = string.Empty;
			
			// A type label is added only when the caller asks for it, except for whispers, which
			// always get one. A village message shows the guild label while the player belongs to
			// a guild.
			if (insertTypeName || type == ChatType.Whisper) {
				switch (type) {
				case ChatType.Village:
					if (Engine.Instance.GuildManager.HasJoinedGuild()) {
						prefix = "[" + UIStringDatas.GetStringData(UIStringDatas.StringData.ChatTargetGuild) + "] ";
					} else {
						prefix = "[" + UIStringDatas.GetStringData(UIStringDatas.StringData.ChatTargetVillage) + "] ";
					}
					break;
				case ChatType.Guild:
					prefix = "[" + UIStringDatas.GetStringData(UIStringDatas.StringData.ChatTargetGuild) + "] ";
					break;
				case ChatType.Whisper:
					prefix = "[" + UIStringDatas.GetStringData(UIStringDatas.StringData.ChatTargetWhisper) + "] ";
					break;
				case ChatType.Party:
					prefix = "[" + UIStringDatas.GetStringData(UIStringDatas.StringData.ChatTargetParty) + "] ";
					break;
				case ChatType.Adventure:
					prefix = "[" + UIStringDatas.GetStringData(UIStringDatas.StringData.ChatTargetAdventure) + "] ";
					break;
				case ChatType.Combat:
					prefix = "[" + UIStringDatas.GetStringData(UIStringDatas.StringData.ChatTargetBattle) + "] ";
					break;
				}
			}

			string strChat = chat;

			// A stamp message is shown as the SendStamp text instead of its raw content.
			if (Util.CheckStampMessage(chat))
			{
				strChat = UIStringDatas.GetStringData(UIStringDatas.StringData.SendStamp);
			}

			// ServerNotice and System formats never include the prefix. A whisper uses the "say"
			// format when the local player sent it and the "listen" format otherwise. Guild,
			// party, adventure and combat use one format whichever side sent the message. A
			// village message, or any unlisted type, uses myChatFormat for the local player's own
			// lines.
			switch (type) {
				case ChatType.ServerNotice:
					return string.Format(serverNoticeChatFormat, GetUserLinkString(), strChat);
				case ChatType.System:
					return string.Format(systemChatFormat, GetUserLinkString(), strChat);
				case ChatType.Whisper:
					if (fromUid == Engine.Instance.PlayerInfo.UserID)
						return string.Format(whisperSayChatFormat, prefix + GetUserLinkString(), strChat);
					else
						return string.Format(whisperListenChatFormat, prefix + GetUserLinkString(), strChat);
				case ChatType.Guild:
					if (fromUid == Engine.Instance.PlayerInfo.UserID)
						return string.Format(guildChatFormat, prefix + GetUserLinkString(), strChat);
					else
						return string.Format(guildChatFormat, prefix + GetUserLinkString(), strChat);
				case ChatType.Party:
					if (fromUid == Engine.Instance.PlayerInfo.UserID)
						return string.Format(partyChatFormat, prefix + GetUserLinkString(), strChat);
					else
						return string.Format(partyChatFormat, prefix + GetUserLinkString(), strChat);
				case ChatType.Adventure:
					if (fromUid == Engine.Instance.PlayerInfo.UserID)
						return string.Format(adventureChatFormat, prefix + GetUserLinkString(), strChat);
					else
						return string.Format(adventureChatFormat, prefix + GetUserLinkString(), strChat);
				case ChatType.Combat:
					if (fromUid == Engine.Instance.PlayerInfo.UserID)
						return string.Format(combatChatFormat, prefix + GetUserLinkString(), strChat);
					else
						return string.Format(combatChatFormat, prefix + GetUserLinkString(), strChat);
				case ChatType.Village:
				default:
					if (fromUid == Engine.Instance.PlayerInfo.UserID)
						return string.Format(myChatFormat, prefix + GetUserLinkString(), strChat);
					else
						return string.Format(villageChatFormat, prefix + GetUserLinkString(), strChat);
			}
		}
		/// <summary>
		/// Notices and system messages get a fixed label and never a link. For a whisper the local
		/// player sent, the shown name is the recipient. The recipient's IDs come from the
		/// ChatManager lookup, so the link points at them rather than at the player. An incoming
		/// whisper shows "name(userName)" when a user name was supplied.
		/// </summary>
		string GetUserLinkString() {
			string notEscapedUserName;
			UserID uid = fromUid;
			ClassID cid = fromCid;
			switch (type) {
				case ChatType.ServerNotice:
					return UIStringDatas.GetStringData(UIStringDatas.StringData.ServerNoticeChatName);
				case ChatType.System:
					return UIStringDatas.GetStringData(UIStringDatas.StringData.SystemChatName);
				case ChatType.Whisper:
					if (fromUid == Engine.Instance.PlayerInfo.UserID) {
						string userName;
						if (Engine.Instance.ChatManager.FindUserIDClassID(to, out uid, out cid, out userName)) {
							if (userName != null) {
								notEscapedUserName = string.Format("{0}({1})", Util.EscapeBBCode(to), Util.EscapeBBCode(userName));
							} else {
								notEscapedUserName = Util.EscapeBBCode(to);
							}
						} else {
							notEscapedUserName = Util.EscapeBBCode(to);
						}
					} else if (fromUserName != null) {
						notEscapedUserName = string.Format("{0}({1})", Util.EscapeBBCode(from), Util.EscapeBBCode(fromUserName));
					} else {
						notEscapedUserName = Util.EscapeBBCode(from);
					}
					break;
				case ChatType.Village:
				case ChatType.Party:
				case ChatType.Guild:
				case ChatType.Adventure:
				case ChatType.Combat:
				default:
					notEscapedUserName = Util.EscapeBBCode(from);
					break;
			}

			// A link is made only when both IDs are valid and they do not belong to the local
			// player. The player's own village line therefore returns the plain escaped name.
			if (uid != UserID.Invalid && cid != ClassID.Invalid && uid != Engine.Instance.PlayerInfo.UserID)
				return MakeBBCodeLink(ChatLinkType.User, notEscapedUserName, ConcatUserIDClassID(uid, cid));
			return notEscapedUserName;
		}
		/// <summary>
		/// These strings are fetched once at type initialization, so string data changed later is
		/// not reflected here.
		/// </summary>
		static readonly string myChatFormat = UIStringDatas.GetStringData(UIStringDatas.StringData.MyChatFormat);
		static readonly string villageChatFormat = UIStringDatas.GetStringData(UIStringDatas.StringData.VillageChatFormat);
		static readonly string guildChatFormat = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildChatFormat);
		static readonly string partyChatFormat = UIStringDatas.GetStringData(UIStringDatas.StringData.PartyChatFormat);
		static readonly string whisperListenChatFormat = UIStringDatas.GetStringData(UIStringDatas.StringData.WhisperListenChatFormat);
		static readonly string whisperSayChatFormat = UIStringDatas.GetStringData(UIStringDatas.StringData.WhisperSayChatFormat);
		static readonly string serverNoticeChatFormat = UIStringDatas.GetStringData(UIStringDatas.StringData.ServerNoticeChatFormat);
		static readonly string systemChatFormat = UIStringDatas.GetStringData(UIStringDatas.StringData.SystemChatFormat);
		static readonly string adventureChatFormat = UIStringDatas.GetStringData(UIStringDatas.StringData.AdventureChatFormat);
		static readonly string combatChatFormat = UIStringDatas.GetStringData(UIStringDatas.StringData.BattleChatFormat);
		static readonly string itemAcquiredNotifyFormat = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemAcquiredNotifyFormat);
		static readonly string itemAcquiredNotifyLevelUpFormat = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemAcquiredNotifyLevelUpFormat);
	}
}
