// Stand-in for the game's game server: the requests of the shops beyond the main shop: gacha,
// packages, black market, goods bar shops, mileage. A product of the data file bought for gold,
// gems, honor or akkad (the black market's) (ShopPurchase) takes its price from the account and gives what the data file
// says: an amount, battle tickets, or draws of the gacha list's items at random, which join the
// played character's bag. Products paid with money are the store's and are not sold here. A level
// of the growth package whose mission is complete gives its rewards (MissionReward). The offers
// shown one after another (the flat-rate package's) are the data file's; a step of the shop's
// mileage that the account's points reach sends its reward by mail.
using System;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using ServerLibrary.Packets.LoginServer;

namespace StandInServer
{
	public partial class GameServer
	{
		static readonly Random s_random = new Random();

		bool HandleShops(Connection connection, ServerData.Account account, IPacket packet)
		{
			switch (packet.ID)
			{
				case PacketID.ShopPurchaseRequest:
					connection.Send(Purchase(account, ((ShopPurchaseRequestPacket)packet).ShopTableID));
					return true;
				case PacketID.SequentialShopProductPopupRequest:
					connection.Send(new SequentialShopProductPopupConfirmPacket { SequentialShopProducts = m_servers.Data.SequentialShopProducts.ToArray() });
					return true;
				case PacketID.MileageRewardRequest:
					connection.Send(MileageReward(account));
					return true;
				// The growth package's rewards; the other missions' are the missions' (GameServer.Missions.cs).
				case PacketID.MissionRewardRequest when ((MissionRewardRequestPacket)packet).MissionInfoKey.MissionType == MissionType.MISSION_TYPE_GROWTH_PACKAGE:
					connection.Send(GrowthReward(account, ((MissionRewardRequestPacket)packet).MissionInfoKey.ID.RawValue));
					return true;
			}
			return false;
		}

		ShopPurchaseConfirmPacket Purchase(ServerData.Account account, int shopTableID)
		{
			ShopPurchaseConfirmPacket confirm = new ShopPurchaseConfirmPacket();
			ServerData.Product product = m_servers.Data.Products.Find(p => p.ShopTableID == shopTableID);
			List<ServerData.Item> items = new List<ServerData.Item>();
			// Any result but Success is an error (the client shows ErrorTable's text of it).
			confirm.Result = product != null && Pay(account, product.PurchaseType, product.Price) ? ShopPurchaseConfirmPacket.ResultType.Success : (ShopPurchaseConfirmPacket.ResultType)1;
			if (confirm.Result == ShopPurchaseConfirmPacket.ResultType.Success)
				Grant(account, product, items);
			confirm.ResultProduct = ResultProduct(account, items.ConvertAll(item => NewItem(account, item)));
			return confirm;
		}

		/// <summary>
		/// Gives the rewards of the growth package's level whose mission is complete, then moves
		/// the mission on to the next level: complete when the character has reached it, else in
		/// progress; after the last level, its rewards are all taken.
		/// </summary>
		MissionRewardConfirmPacket GrowthReward(ServerData.Account account, int missionID)
		{
			MissionRewardConfirmPacket confirm = new MissionRewardConfirmPacket();
			ServerData.GrowthStep step = m_servers.Data.GrowthPackage.Find(s => s.MissionID == missionID);
			ServerData.Mission mission = account.Missions.Find(m => m.Type == MissionType.MISSION_TYPE_GROWTH_PACKAGE.ToString() && m.CurrentID == missionID);
			ServerData.Character character = account.Characters.Find(c => c.ClassID == account.ClassID);
			bool complete = step != null && mission != null && mission.Status == MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE.ToString();
			confirm.Result = complete ? MissionRewardConfirmPacket.ResultType.Success : (MissionRewardConfirmPacket.ResultType)1;
			long gold = account.Gold;
			int gem = account.Gem, honor = account.HonorPoint;
			if (complete)
			{
				step.Rewards.ForEach(reward => Grant(account, reward, new List<ServerData.Item>()));
				ServerData.GrowthStep next = m_servers.Data.GrowthPackage.Find(s => s.MissionID == step.NextMissionID);
				mission.CurrentID = next != null ? next.MissionID : missionID;
				mission.Status = (next == null ? MissionStatusType.MISSION_STATUS_TYPE_REWARD_COMPLETE
					: character.Level >= next.Level ? MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE : MissionStatusType.MISSION_STATUS_TYPE_IN_PROGRESS).ToString();
			}
			confirm.Gold = new Gold(account.Gold);
			confirm.Gem = new Gem(account.Gem);
			confirm.HonorPoint = account.HonorPoint;
			confirm.Level = new Level(character.Level);
			confirm.Exp = new Exp(character.Exp);
			confirm.RewardGold = new Gold(account.Gold - gold);
			confirm.RewardGem = new Gem(account.Gem - gem);
			confirm.RewardHonorPoint = account.HonorPoint - honor;
			confirm.DeletedMissions = new MissionInfoKey[0];
			confirm.UpdatedMissions = mission != null ? new[] { ToMissionSyncData(mission) } : new MissionSyncData[0];
			confirm.MailBoxInfos = new MailBoxInfo[0];
			confirm.NewlyEarnedTitles = confirm.NewlyEarnedSealedBooks = new int[0];
			return confirm;
		}

		/// <summary>Takes the next step of the shop's mileage when the account has its points: its reward comes by mail.</summary>
		MileageRewardConfirmPacket MileageReward(ServerData.Account account)
		{
			MileageRewardConfirmPacket confirm = new MileageRewardConfirmPacket();
			ServerData.MileageStep step = m_servers.Data.Mileage.Find(m => m.Step == account.MileageRewardStep + 1);
			confirm.Result = step != null && account.MileagePoint >= step.Point ? MileageRewardConfirmPacket.ResultType.Success : (MileageRewardConfirmPacket.ResultType)1;
			confirm.MailBoxInfos = new MailBoxInfo[0];
			if (confirm.Result == MileageRewardConfirmPacket.ResultType.Success)
			{
				account.MileageRewardStep = step.Step;
				ServerData.Mail mail = new ServerData.Mail { Sender = step.Reward.Sender, Message = step.Reward.Message, MailType = step.Reward.MailType, Value = step.Reward.Value };
				account.Mail.ForEach(held => mail.MailNO = Math.Max(mail.MailNO, held.MailNO));
				mail.MailNO++;
				account.Mail.Add(mail);
				confirm.MailBoxInfos = new[] { ToMailBoxInfo(mail) };
			}
			confirm.MileagePoint = account.MileagePoint;
			confirm.MileageRewardStep = account.MileageRewardStep;
			return confirm;
		}

		/// <summary>Adds what the reward gives to the account; the items a gacha draws go into items.</summary>
		void Grant(ServerData.Account account, ServerData.Reward reward, List<ServerData.Item> items)
		{
			switch (reward.ProductType)
			{
				case "Gold":
					account.Gold += reward.Value;
					break;
				case "Gem":
					account.Gem += reward.Value;
					break;
				case "HonorPoint":
					account.HonorPoint += reward.Value;
					break;
				case "Ticket":
					account.Tickets["PVE"] = account.PveTickets += reward.Value;
					break;
				case "Gacha":
					for (int i = 0; i < reward.Value; i++)
						items.Add(m_servers.Data.Gacha[s_random.Next(m_servers.Data.Gacha.Count)]);
					break;
			}
		}

		/// <summary>Takes the price from the account (guild points from its guild membership): false when it holds too little or the price is not in gold, gems, honor, akkad or guild points.</summary>
		bool Pay(ServerData.Account account, string purchaseType, int price)
		{
			switch (purchaseType)
			{
				case "GuildPoint":
					ServerData.GuildMember member = FindMember(account);
					if (member == null || member.GuildPoint < price)
						return false;
					member.GuildPoint -= price;
					return true;
				case "Gold":
					if (account.Gold < price)
						return false;
					account.Gold -= price;
					return true;
				case "Gem":
					if (account.Gem < price)
						return false;
					account.Gem -= price;
					return true;
				case "HonorPoint":
					if (account.HonorPoint < price)
						return false;
					account.HonorPoint -= price;
					return true;
				case "Akkad":
					if (account.Akkad < price)
						return false;
					account.Akkad -= price;
					return true;
			}
			return false;
		}

		/// <summary>A copy of the item in the played character's bag, under a new item id of the account.</summary>
		static ServerData.Item NewItem(ServerData.Account account, ServerData.Item item)
		{
			long id = 0;
			foreach (ServerData.Character character in account.Characters)
				character.Items.ForEach(held => id = Math.Max(id, held.ItemID));
			ServerData.Item added = new ServerData.Item { ItemID = id + 1, ItemTableID = item.ItemTableID, EquipIndex = item.EquipIndex, Level = Math.Max(1, item.Level) };
			account.Characters.Find(c => c.ClassID == account.ClassID).Items.Add(added);
			return added;
		}

		/// <summary>The account's totals after a purchase, with the items it gave.</summary>
		ShopResultProduct ResultProduct(ServerData.Account account, List<ServerData.Item> items)
		{
			ShopResultProduct result = new ShopResultProduct();
			result.Gold = new Gold(account.Gold);
			result.Gem = new Gem(account.Gem);
			result.HonorPoint = account.HonorPoint;
			result.Akkad = account.Akkad;
			result.GuildPoint = FindMember(account)?.GuildPoint ?? -1;
			result.TicketCount = account.PveTickets;
			result.TicketRemainSec = RefillPveTickets(account);
			result.DefenceTicketCount = account.Tickets.GetValueOrDefault("DEFENCE");
			result.DefenceTicketRemainTime = RefillTickets(account, "DEFENCE");
			result.LeagueTicketCount = account.Tickets.GetValueOrDefault("PVP");
			result.LeagueTicketRemainTime = RefillTickets(account, "PVP");
			result.FfaTicketCount = account.Tickets.GetValueOrDefault("FREE_FOR_ALL");
			result.FfaTicketRemainTime = RefillTickets(account, "FREE_FOR_ALL");
			result.GuildBattleTicketCount = account.Tickets.GetValueOrDefault("GUILD_BATTLE");
			result.InventoryItems = items.ConvertAll(ToInventoryItem).ToArray();
			result.StackInventoryItems = new StackInventoryItem[0];
			result.MailBoxInfos = new MailBoxInfo[0];
			result.PurchaseAttendInfos = account.PurchaseAttends.ToArray();
			return result;
		}
	}
}
