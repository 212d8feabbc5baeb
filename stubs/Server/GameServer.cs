// Stand-in for the game's game server: lets in the client that the login stand-in sent (its user
// id and key), then answers the requests of the way into the village from the data file:
// the account and its characters, creating and selecting a character, the village server's
// address with a key, and the village's dialogs (mail received one or a tab at a time, new mail
// listed, an item worn or taken off, the shop opened with the account's mileage; its sales are
// GameServer.Shops.cs's). It plays no game: other requests are logged, not answered.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;

namespace StandInServer
{
	public partial class GameServer : PacketServer
	{
		public GameServer(Servers servers, int port)
			: base(servers, port)
		{
		}

		protected override bool Handle(Connection connection, IPacket packet)
		{
			if (packet.ID == PacketID.AuthorizeRequest)
			{
				Authorize(connection, (AuthorizeRequestPacket)packet);
				return true;
			}
			if (packet.ID == PacketID.ReconnectAuthorizeRequest)
			{
				ReconnectAuthorize(connection, (ReconnectAuthorizeRequestPacket)packet);
				return true;
			}
			ServerData.Account account = connection.Session as ServerData.Account;
			if (account == null)
			{
				m_servers.Log("GameServer: " + packet.ID + " before authorize");
				connection.Close();
				return true;
			}
			// The tickets that time brought since the last request count in its answer.
			RefillPveTickets(account);
			foreach (string type in m_servers.Data.TicketRefills.Keys)
				RefillTickets(account, type);
			switch (packet.ID)
			{
				case PacketID.SelectCreatureRequest:
					connection.Send(SelectCreature(account, ((SelectCreatureRequestPacket)packet).ClassID.RawValue));
					return true;
				case PacketID.CreateCreatureRequest:
					connection.Send(CreateCreature(account, (CreateCreatureRequestPacket)packet));
					return true;
				case PacketID.VillageRequest:
					VillageConfirmPacket village = new VillageConfirmPacket();
					village.Success = true;
					village.VillageIP = Servers.Host;
					village.VillagePort = (ushort)m_servers.Village.Port;
					village.VillageID = Channel(account);
					village.InstantKey = m_servers.IssueKey(account.UserID);
					connection.Send(village);
					return true;
				// The village's dialogs.
				case PacketID.MailItemReciveRequest:
					connection.Send(ReceiveMail(account, ((MailItemReceiveRequestPacket)packet).MailNO));
					return true;
				case PacketID.MailItemReciveAllRequest:
					connection.Send(ReceiveAllMail(account, ((MailItemReceiveRequestAllPacket)packet).MailBoxCategory));
					return true;
				case PacketID.NewMailRequest:
					// The account's mail that the client has not been sent yet.
					connection.Send(new NewMailConfirmPacket { MailBoxInfos = account.Mail.FindAll(m => !m.Sent).ConvertAll(ToMailBoxInfo).ToArray(), PurchaseAttendInfos = account.PurchaseAttends.ToArray() });
					return true;
				case PacketID.ShopOpenRequest:
					// No shop events; the account's mileage.
					connection.Send(new ShopOpenConfirmPacket { MileagePoint = account.MileagePoint, MileageRewardStep = account.MileageRewardStep });
					return true;
				case PacketID.ItemEquipRequest:
					connection.Send(EquipItem(account, (ItemEquipRequestPacket)packet));
					return true;
				case PacketID.ItemUnEquipRequest:
					connection.Send(UnEquipItem(account, (ItemUnEquipRequestPacket)packet));
					return true;
				case PacketID.IamAlive:
				case PacketID.MultiBattlePing:
					return true;
				case PacketID.Logout:
					connection.Close();
					return true;
			}
			// The other areas' requests, a file each (GameServer.<Area>.cs).
			return HandleBattle(connection, account, packet) || HandleItems(connection, account, packet) || HandleStackItems(connection, account, packet) || HandleShops(connection, account, packet)
				|| HandleSocial(connection, account, packet) || HandleMissions(connection, account, packet) || HandleEvents(connection, account, packet)
				|| HandleChannels(connection, account, packet) || HandleMulti(connection, account, packet) || HandleChallenge(connection, account, packet);
		}

		void Authorize(Connection connection, AuthorizeRequestPacket request)
		{
			ServerData.Account account = m_servers.Data.FindByUserID(request.UserID.RawValue);
			if (account == null || !m_servers.UseKey(account.UserID, request.InstanceKey))
			{
				m_servers.Log("GameServer: refused authorize of user " + request.UserID.RawValue);
				connection.Close();
				return;
			}
			connection.Session = account;

			AuthorizeConfirmPacket confirm = new AuthorizeConfirmPacket();
			Attend(account, confirm);
			confirm.ResultCode = AuthorizeConfirmPacket.ResultCodeEnum.Success;
			confirm.UserName = account.Name;
			confirm.CreatureInfos = account.Characters.ConvertAll(c => ToCreatureInfo(account, c)).ToArray();
			confirm.ClassID = account.ClassID;
			confirm.Gold = new Gold(account.Gold);
			confirm.Gem = new Gem(account.Gem);
			confirm.HonorPoint = account.HonorPoint;
			confirm.MailBoxInfos = account.Mail.ConvertAll(ToMailBoxInfo).ToArray();
			confirm.PurchaseAttendInfos = account.PurchaseAttends.ToArray();
			confirm.GuildID = GuildID.Invalid;
			confirm.ServerTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			UserTicketInfo pve = new UserTicketInfo();
			pve.TicketFormula = TicketFormula.TIME;
			pve.UserTicketType = UserTicketType.PVE;
			pve.RemainSec = RefillPveTickets(account);
			pve.TicketCount = account.PveTickets;
			pve.UpdateTime = confirm.ServerTime;
			confirm.UserTicketInfos = new[] { pve };
			confirm._DispatchMapInfos = account.Dispatches.ConvertAll(ToDispatchMapInfo).ToArray();
			AuthorizeSocial(account, confirm);
			connection.Send(confirm);
		}

		/// <summary>
		/// Fills the account's battle tickets as the client counts them: one each TicketRefillSec while
		/// under the cap of its highest character's level. Gives the seconds to the next ticket.
		/// </summary>
		int RefillPveTickets(ServerData.Account account)
		{
			int level = account.Characters.Count > 0 ? account.Characters.Max(c => c.Level) : 0;
			// (The caps rise with the level.)
			int cap = m_servers.Data.PveTicketCaps.Where(step => step.Key <= level).Select(step => step.Value).DefaultIfEmpty(0).Max();
			int held = account.PveTickets;
			int remain = Refill(ref account.PveTickets, ref account.PveTicketEnd, cap, m_servers.Data.TicketRefillSec);
			if (account.PveTickets != held)
				account.Tickets["PVE"] = account.PveTickets;
			return remain;
		}

		/// <summary>
		/// Fills a mode's tickets as the client counts them, the battle tickets' as RefillPveTickets and
		/// another's by its TicketRefills. Gives the seconds to the next ticket (a mode that time does not
		/// fill: TicketRefillSec, which the client does not count).
		/// </summary>
		int RefillTickets(ServerData.Account account, string type)
		{
			ServerData.TicketRefill refill;
			if (type == "PVE")
				return RefillPveTickets(account);
			if (!m_servers.Data.TicketRefills.TryGetValue(type, out refill))
				return m_servers.Data.TicketRefillSec;
			int held = account.Tickets.GetValueOrDefault(type);
			long end = account.TicketEnds.GetValueOrDefault(type);
			int remain = Refill(ref held, ref end, refill.Cap, refill.Sec);
			account.Tickets[type] = held;
			account.TicketEnds[type] = end;
			return remain;
		}

		/// <summary>
		/// One ticket each sec while under the cap, the time counted from its first tell (end 0) or from
		/// when the count fell under the cap; gives the seconds to the next.
		/// </summary>
		static int Refill(ref int held, ref long end, int cap, int sec)
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			while (end > 0 && end <= now && held < cap)
			{
				held++;
				end += sec;
			}
			if (end == 0 || held >= cap)
				end = now + sec;
			return (int)(end - now);
		}

		SelectCreatureConfirmPacket SelectCreature(ServerData.Account account, int classID)
		{
			SelectCreatureConfirmPacket confirm = new SelectCreatureConfirmPacket();
			ServerData.Character character = account.Characters.Find(c => c.ClassID == classID);
			confirm.classID = new ClassID(classID);
			confirm.Success = character != null;
			if (character == null)
				return confirm;
			account.ClassID = classID;
			confirm.InventoryItems = character.Items.ConvertAll(ToInventoryItem).ToArray();
			confirm.ExpansionCount = (byte)character.ExpansionCount;
			confirm.MapClearInfos = character.MapClears.ConvertAll(c => new MapClearInfo { MapID = new MapID(c.MapID), Level = new MapClearLevel((sbyte)c.Level) }).ToArray();
			confirm.Akkad = account.Akkad;
			confirm.RegionID = 1;
			confirm.TutorialEnabled = character.TutorialSequence != -3;
			confirm.TutorialSequence = character.TutorialSequence;
			confirm.EquipStackItem = new StackItemTableID(character.EquipPotion);
			confirm.RoyalRankExp = account.RoyalRankExp;
			confirm.StackInventoryItems = ToStackItems(character);
			confirm.RoyalRankSkillIndex = account.RoyalRankSkillIndex;
			SelectSkills(confirm, character);
			confirm.EquipStackItem2 = new StackItemTableID(character.EquipSpecialPotion);
			confirm.ActivatedEquipmentSlotGroup = EquipmentSlotGroup.EQUIPMENT_SLOT_A;
			// One entry a mode: the client keeps them indexed by TicketType.
			TicketType[] types = (TicketType[])Enum.GetValues(typeof(TicketType));
			confirm.TicketInfos = Array.ConvertAll(types, type => new TicketInfo { TicketType = type, TicketCount = account.Tickets.GetValueOrDefault(type.ToString()), RemainSec = RefillTickets(account, type.ToString()), UpdateTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
			return confirm;
		}

		/// <summary>
		/// Takes the mail out of the account and adds what it carries to the account; the confirm
		/// gives the new totals (ticket counts -1: unchanged).
		/// </summary>
		MailItemReceiveConfirmPacket ReceiveMail(ServerData.Account account, long mailNO)
		{
			MailItemReceiveConfirmPacket confirm = new MailItemReceiveConfirmPacket();
			ServerData.Mail mail = account.Mail.Find(m => m.MailNO == mailNO);
			// Any result but Success is an error (the client shows ErrorTable's text of it).
			confirm.Result = mail != null ? MailItemReceiveConfirmPacket.ResultType.Success : (MailItemReceiveConfirmPacket.ResultType)1;
			confirm.MailNO = mailNO;
			if (mail != null)
				GiveMail(account, mail);
			confirm.Gold = new Gold(account.Gold);
			confirm.Gem = new Gem(account.Gem);
			confirm.HonorPoint = account.HonorPoint;
			confirm.Akkad = account.Akkad;
			confirm.TicketCount = confirm.DefenceTicketCount = confirm.LeagueTicketCount = confirm.FfaTicketCount = confirm.RaidTicketCount = confirm.GuildBattleTicketCount = -1;
			return confirm;
		}

		/// <summary>Takes every mail of the mailbox's tab out of the account with what it carries; the confirm gives the new totals and the tickets held.</summary>
		MailItemReceiveAllConfirmPacket ReceiveAllMail(ServerData.Account account, MailBoxCategory category)
		{
			account.Mail.FindAll(m => MailBoxManager.MailTypeToMailBoxCategory((MailType)m.MailType) == category).ForEach(m => GiveMail(account, m));
			MailItemReceiveAllConfirmPacket confirm = new MailItemReceiveAllConfirmPacket();
			confirm.Gold = new Gold(account.Gold);
			confirm.Gem = new Gem(account.Gem);
			confirm.HonorPoint = account.HonorPoint;
			confirm.Akkad = account.Akkad;
			confirm.TicketCount = account.PveTickets;
			confirm.RemainTime = RefillPveTickets(account);
			confirm.DefenceTicketRemainTime = RefillTickets(account, "DEFENCE");
			confirm.LeagueTicketRemainTime = RefillTickets(account, "PVP");
			confirm.FfaTicketRemainTime = RefillTickets(account, "FREE_FOR_ALL");
			confirm.DefenceTicketCount = account.Tickets.GetValueOrDefault("DEFENCE");
			confirm.LeagueTicketCount = account.Tickets.GetValueOrDefault("PVP");
			confirm.FfaTicketCount = account.Tickets.GetValueOrDefault("FREE_FOR_ALL");
			confirm.RaidTicketCount = account.Tickets.GetValueOrDefault("ELITE_RAID");
			confirm.GuildBattleTicketCount = account.Tickets.GetValueOrDefault("GUILD_BATTLE");
			return confirm;
		}

		/// <summary>Takes the mail out of the account and adds what it carries to the account.</summary>
		static void GiveMail(ServerData.Account account, ServerData.Mail mail)
		{
			account.Mail.Remove(mail);
			switch ((MailType)mail.MailType)
			{
				case MailType.Gold:
					account.Gold += mail.Value;
					break;
				case MailType.Gem:
					account.Gem += mail.Value;
					break;
				case MailType.HonorPoint:
					account.HonorPoint += mail.Value;
					break;
			}
		}

		/// <summary>Records the played character's item as worn in that place, and the one worn there before as not.</summary>
		ItemEquipConfirmPacket EquipItem(ServerData.Account account, ItemEquipRequestPacket request)
		{
			ItemEquipConfirmPacket confirm = new ItemEquipConfirmPacket();
			ServerData.Character character = account.Characters.Find(c => c.ClassID == account.ClassID);
			ServerData.Item item = character != null ? character.Items.Find(i => i.ItemID == request.ItemID.RawValue) : null;
			confirm.Success = item != null;
			if (item == null)
				return confirm;
			foreach (ServerData.Item worn in character.Items.FindAll(i => i.Equip && i.EquipIndex == (int)request.EquipIndex))
				worn.Equip = false;
			item.Equip = true;
			item.EquipIndex = (int)request.EquipIndex;
			return confirm;
		}

		/// <summary>Records the played character's item (IsAll: every item worn) as not worn.</summary>
		ItemUnEquipConfirmPacket UnEquipItem(ServerData.Account account, ItemUnEquipRequestPacket request)
		{
			ServerData.Character character = account.Characters.Find(c => c.ClassID == account.ClassID);
			List<ServerData.Item> items = character != null ? character.Items.FindAll(i => i.Equip && (request.IsAll || i.ItemID == request.ItemID.RawValue)) : new List<ServerData.Item>();
			items.ForEach(i => i.Equip = false);
			return new ItemUnEquipConfirmPacket { Success = items.Count > 0 };
		}

		CreateCreatureConfirmPacket CreateCreature(ServerData.Account account, CreateCreatureRequestPacket request)
		{
			CreateCreatureConfirmPacket confirm = new CreateCreatureConfirmPacket();
			ServerData.Character character = account.Characters.Find(c => c.ClassID == request.ClassID.RawValue);
			if (character == null)
			{
				// The typed name, refused as the name change's is (the result: an ErrorTable index).
				LoginConfirmPacket.ResultType result = CheckCharacterName(request.CreatureName);
				confirm.Result = (CreateCreatureConfirmPacket.ResultType)result;
				if (result != LoginConfirmPacket.ResultType.OK)
					return confirm;
				character = new ServerData.Character();
				character.ClassID = request.ClassID.RawValue;
				character.Name = request.CreatureName;
				character.TutorialSequence = -1;
				account.Characters.Add(character);
			}
			account.ClassID = character.ClassID;
			confirm.CreatureInfo = ToCreatureInfo(account, character);
			confirm.RemainGold = new Gold(account.Gold);
			confirm.MailBoxInfos = account.Mail.ConvertAll(ToMailBoxInfo).ToArray();
			return confirm;
		}

		public static CreatureInfo ToCreatureInfo(ServerData.Account account, ServerData.Character character)
		{
			CreatureInfo info = new CreatureInfo();
			info.CreatureType = CreatureType.Player;
			info.UserName = account.Name;
			info.CreatureName = character.Name ?? account.Name;
			info.UserID = new UserID(account.UserID);
			info.ClassID = character.ClassID;
			info.NetID = new NetID((int)(account.UserID * 10 + character.ClassID));
			info.UsingBless = new bool[4];
			info.MaxHp = 100 * character.Level;
			info.Level = new Level(character.Level);
			info.Exp = new Exp(character.Exp);
			info.EquipItems = character.Items.FindAll(i => i.Equip).ConvertAll(ToInventoryItem).ToArray();
			info.RoyalRank = account.RoyalRank;
			info.EquippedTitle = account.EquippedTitle;
			info.GuildID = GuildID.Invalid;
			info.GuildEmblemMiniInfo = new GuildEmblemMiniInfo { MainIndex = -1 };
			return info;
		}

		static InventoryItem ToInventoryItem(ServerData.Item item)
		{
			InventoryItem inventoryItem = new InventoryItem(new ItemID(item.ItemID), new ItemTableID(item.ItemTableID), (EquipIndex)item.EquipIndex, item.Value, item.Level, item.Exp, item.Options.ConvertAll(ToDynamicOption).ToArray(), item.Sockets.ConvertAll(id => new StackItemTableID(id)).ToArray());
			inventoryItem.LegendDynamicOptions = item.LegendOptions.ConvertAll(ToDynamicOption).ToArray();
			inventoryItem.Equip = item.Equip;
			inventoryItem.EquipCostumeGroup = CostumeEquipSlotGroup.COSTUME_EQUIP_SLOT_GROUP_UNEQUIP;
			inventoryItem.EquipmentSlotGroup = item.Equip ? EquipmentSlotGroup.EQUIPMENT_SLOT_A : EquipmentSlotGroup.INVALID_EQUIPMENT_SLOT_GROUP;
			return inventoryItem;
		}

		static MailBoxInfo ToMailBoxInfo(ServerData.Mail mail)
		{
			MailBoxInfo info = new MailBoxInfo();
			// The client has it from now on (NewMail lists the others).
			mail.Sent = true;
			info.MailNO = mail.MailNO;
			info.SenderUserID = UserID.Invalid;
			info.SenderName = mail.Sender;
			info.RecieveType = RecieveType.Present;
			info.MailType = (MailType)mail.MailType;
			info.MailTypeValue = mail.Value;
			info.StackCount = 1;
			// -1: the title is the mail's own text.
			info.StringIndex = -1;
			info.RemainSec = 7 * 24 * 3600;
			info.Msg = mail.Message;
			info.PeriodType = PeriodType.Peroid;
			info.RegTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			info.DeleteTime = info.RegTime + info.RemainSec;
			return info;
		}
	}
}
