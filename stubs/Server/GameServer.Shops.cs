// Stand-in for the game's game server: the requests of the shops beyond the main shop: gacha,
// packages, black market, goods bar shops, mileage. A product of the data file bought for gold,
// gems or honor (ShopPurchase) takes its price from the account and gives what the data file
// says: an amount, battle tickets, or draws of the gacha list's items at random, which join the played
// character's bag. Products paid with money are the store's and are not sold here.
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
			{
				switch (product.ProductType)
				{
					case "Gold":
						account.Gold += product.Value;
						break;
					case "Gem":
						account.Gem += product.Value;
						break;
					case "HonorPoint":
						account.HonorPoint += product.Value;
						break;
					case "Ticket":
						account.PveTickets += product.Value;
						break;
					case "Gacha":
						for (int i = 0; i < product.Value; i++)
							items.Add(m_servers.Data.Gacha[s_random.Next(m_servers.Data.Gacha.Count)]);
						break;
				}
			}
			confirm.ResultProduct = ResultProduct(account, items.ConvertAll(item => NewItem(account, item)));
			return confirm;
		}

		/// <summary>Takes the price from the account: false when it holds too little or the price is not in gold, gems or honor.</summary>
		static bool Pay(ServerData.Account account, string purchaseType, int price)
		{
			switch (purchaseType)
			{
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
		static ShopResultProduct ResultProduct(ServerData.Account account, List<ServerData.Item> items)
		{
			ShopResultProduct result = new ShopResultProduct();
			result.Gold = new Gold(account.Gold);
			result.Gem = new Gem(account.Gem);
			result.HonorPoint = account.HonorPoint;
			result.TicketCount = account.PveTickets;
			result.DefenceTicketCount = account.Tickets.GetValueOrDefault("DEFENCE");
			result.LeagueTicketCount = account.Tickets.GetValueOrDefault("PVP");
			result.FfaTicketCount = account.Tickets.GetValueOrDefault("FREE_FOR_ALL");
			result.GuildBattleTicketCount = account.Tickets.GetValueOrDefault("GUILD_BATTLE");
			result.InventoryItems = items.ConvertAll(ToInventoryItem).ToArray();
			result.StackInventoryItems = new StackInventoryItem[0];
			result.MailBoxInfos = new MailBoxInfo[0];
			result.PurchaseAttendInfos = new AuthorizeConfirmPacket.AttendInfo[0];
			return result;
		}
	}
}
