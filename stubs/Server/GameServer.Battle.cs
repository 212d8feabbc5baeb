// Stand-in for the game's game server: the requests of the battles. A stage's start takes its
// battle tickets (the stage of the data file; too few tickets is an error); its end grants, on a
// clear, the stage's reward (gold, exp and items of the data file) with the gold and exp that the
// client counted, and records the map as cleared, with one star less a death; a revive costs the
// data file's gems. A sweep clears a stage cleared with three stars at once, for its tickets and a
// sweep ticket (or the data file's price), whose maximum is raised for the data file's gems.
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;

namespace StandInServer
{
	public partial class GameServer
	{
		/// <summary>The stage each user (by user id) is playing.</summary>
		readonly Dictionary<long, ServerData.Stage> m_playing = new Dictionary<long, ServerData.Stage>();

		bool HandleBattle(Connection connection, ServerData.Account account, IPacket packet)
		{
			switch (packet.ID)
			{
				case PacketID.BattleStartRequest:
					connection.Send(StartBattle(account, ((BattleStartRequestPacket)packet).MapID.RawValue));
					return true;
				case PacketID.BattleEndRequest:
					connection.Send(EndBattle(account, (BattleEndRequestPacket)packet));
					return true;
				case PacketID.BattleReviveRequest:
					BattleReviveConfirmPacket revive = new BattleReviveConfirmPacket();
					// Any result but Success is an error (the client ends the battle).
					revive.Result = account.Gem >= m_servers.Data.ReviveGem ? BattleReviveConfirmPacket.ResultType.Success : (BattleReviveConfirmPacket.ResultType)1;
					if (revive.Result == BattleReviveConfirmPacket.ResultType.Success)
						account.Gem -= m_servers.Data.ReviveGem;
					revive.RemainGem = new Gem(account.Gem);
					connection.Send(revive);
					return true;
				case PacketID.ExtinctStageCheckRequest:
					connection.Send(new ExtinctStageCheckConfirmPacket { RemainTicketCount = account.ExtinctTickets, MaxTicketCount = account.ExtinctMaxTickets, AccumulatedGemUseCount = account.ExtinctPaidCount });
					return true;
				case PacketID.ExtinctStageRequest:
					connection.Send(Sweep(account, (ExtinctStageRequestPacket)packet));
					return true;
				case PacketID.ExtinctTicketAddRequest:
					connection.Send(AddExtinctTickets(account, ((ExtinctTicketAddRequestPacket)packet).PurchaseTicketCount));
					return true;
			}
			return false;
		}

		BattleStartConfirmPacket StartBattle(ServerData.Account account, int mapID)
		{
			BattleStartConfirmPacket confirm = new BattleStartConfirmPacket();
			ServerData.Stage stage = m_servers.Data.Stages.Find(s => s.MapID == mapID);
			confirm.Result = stage != null && SpendTickets(account, stage) ? BattleStartConfirmPacket.ResultType.Success : (BattleStartConfirmPacket.ResultType)1;
			if (confirm.Result == BattleStartConfirmPacket.ResultType.Success)
				m_playing[account.UserID] = stage;
			confirm.BossDropItemIDs = confirm.SemiBossDropItemIDs = new ItemTableID[0];
			confirm.TicketCount = account.PveTickets;
			confirm.RemainSec = RefillPveTickets(account);
			confirm.Gold = new Gold(account.Gold);
			confirm.Gem = new Gem(account.Gem);
			confirm.TimeOptionInfos = new TimeOptionInfo[0];
			return confirm;
		}

		BattleEndConfirmPacket EndBattle(ServerData.Account account, BattleEndRequestPacket request)
		{
			BattleEndConfirmPacket confirm = new BattleEndConfirmPacket();
			ServerData.Character character = account.Characters.Find(c => c.ClassID == account.ClassID);
			ServerData.Stage stage;
			m_playing.Remove(account.UserID, out stage);
			confirm.Result = stage != null && character != null ? BattleEndConfirmPacket.ResultType.Success : (BattleEndConfirmPacket.ResultType)1;
			confirm.IsStageCleared = request.IsStageCleared && stage != null && character != null;
			List<ServerData.Item> rewards = new List<ServerData.Item>();
			if (confirm.IsStageCleared)
			{
				confirm.RewardGold = new Gold(stage.Gold + request.Gold.RawValue);
				confirm.WinExp = new Exp(stage.Exp + request.WinExp.RawValue);
				account.Gold += confirm.RewardGold.RawValue;
				character.Exp += confirm.WinExp.RawValue;
				int level = 2 - System.Math.Min(2, request.BattleResult.PlayerDeadCount);
				rewards = GrantClear(account, character, stage, level);
				confirm.MapID = new MapID(stage.MapID);
				confirm.MapClearLevel = new MapClearLevel((sbyte)level);
			}
			else
			{
				confirm.MapID = MapID.Invalid;
				confirm.MapClearLevel = MapClearLevel.Invalid;
			}
			confirm.Items = rewards.ConvertAll(ToInventoryItem).ToArray();
			confirm.RewardItems = rewards.ConvertAll(i => new ItemTableID(i.ItemTableID)).ToArray();
			confirm.StackItems = confirm.RewardStackItems = new StackInventoryItem[0];
			confirm.Level = new Level(character != null ? character.Level : 1);
			confirm.Exp = new Exp(character != null ? character.Exp : 0);
			confirm.Gold = new Gold(account.Gold);
			confirm.Gem = new Gem(account.Gem);
			confirm.HonorPoint = account.HonorPoint;
			confirm.NormalTicketCount = account.PveTickets;
			confirm.NormalTicketRemainSec = RefillPveTickets(account);
			confirm.PotionStackItem = new StackInventoryItem(StackItemTableID.Invalid, 0);
			confirm.PotionStackItem2 = new StackInventoryItem(StackItemTableID.Invalid, 0);
			confirm.MailBoxInfos = account.Mail.ConvertAll(ToMailBoxInfo).ToArray();
			return confirm;
		}

		/// <summary>
		/// A stage cleared: its items go to the character, its map counts as cleared at that level or
		/// better, and the clear counts for the story mode missions that count that map's clears.
		/// </summary>
		static List<ServerData.Item> GrantClear(ServerData.Account account, ServerData.Character character, ServerData.Stage stage, int level)
		{
			List<ServerData.Item> rewards = GrantItems(account, character, stage);
			ServerData.MapClear clear = character.MapClears.Find(c => c.MapID == stage.MapID);
			if (clear == null)
				character.MapClears.Add(clear = new ServerData.MapClear { MapID = stage.MapID, Level = level });
			clear.Level = System.Math.Max(clear.Level, level);
			foreach (ServerData.Mission mission in account.Missions.FindAll(m => m.ClearMaps.Contains(stage.MapID) && m.Status == MissionStatusType.MISSION_STATUS_TYPE_IN_PROGRESS.ToString()))
			{
				if (++mission.RepeatCount >= mission.ClearCount)
					mission.Status = MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE.ToString();
			}
			return rewards;
		}

		/// <summary>
		/// A sweep: a stage cleared with three stars is cleared at once for its battle tickets and a
		/// sweep ticket, or (ExtinctCostType 1) the price of the paid sweeps' step (ExtinctPrices),
		/// giving the stage's gold, exp and items; anything short is refused (result 1).
		/// </summary>
		ExtinctStageConfirmPacket Sweep(ServerData.Account account, ExtinctStageRequestPacket request)
		{
			ExtinctStageConfirmPacket confirm = new ExtinctStageConfirmPacket();
			ServerData.Character character = account.Characters.Find(c => c.ClassID == account.ClassID);
			ServerData.Stage stage = m_servers.Data.Stages.Find(s => s.MapID == request.MapID.RawValue);
			List<ServerData.Reward> prices = m_servers.Data.ExtinctPrices;
			ServerData.Reward price = request.ExtinctCostType == 0 ? new ServerData.Reward { ProductType = "Ticket", Value = 1 } : prices[System.Math.Min(account.ExtinctPaidCount, prices.Count - 1)];
			long held = price.ProductType == "Ticket" ? account.ExtinctTickets : price.ProductType == "Gold" ? account.Gold : account.Gem;
			List<ServerData.Item> rewards = new List<ServerData.Item>();
			if (stage == null || !character.MapClears.Exists(c => c.MapID == stage.MapID && c.Level == 2) || held < price.Value || !SpendTickets(account, stage))
				confirm.Result = (ExtinctStageConfirmPacket.ResultType)1;
			else
			{
				if (price.ProductType == "Ticket")
					account.ExtinctTickets--;
				else if (price.ProductType == "Gold")
					account.Gold -= price.Value;
				else
					account.Gem -= price.Value;
				if (price.ProductType != "Ticket")
					account.ExtinctPaidCount++;
				account.Gold += stage.Gold;
				character.Exp += stage.Exp;
				rewards = GrantClear(account, character, stage, 2);
				confirm.RewardGold = new Gold(stage.Gold);
				confirm.WinExp = new Exp(stage.Exp);
				confirm.MapID = new MapID(stage.MapID);
			}
			confirm.Items = rewards.ConvertAll(ToInventoryItem).ToArray();
			confirm.RewardItems = rewards.ConvertAll(i => new ItemTableID(i.ItemTableID)).ToArray();
			confirm.StackItems = confirm.RewardStackItems = new StackInventoryItem[0];
			confirm.GachaResults = new GachaResult[0];
			confirm.MailBoxInfos = new MailBoxInfo[0];
			confirm.Level = new Level(character.Level);
			confirm.Exp = new Exp(character.Exp);
			confirm.Gold = new Gold(account.Gold);
			confirm.Gem = new Gem(account.Gem);
			confirm.HonorPoint = account.HonorPoint;
			confirm.SkillPoint = character.SP;
			confirm.ExtinctTicketCount = account.ExtinctTickets;
			confirm.ExtinctMaxTicketCount = account.ExtinctMaxTickets;
			confirm.AccumulatedGemUseCount = account.ExtinctPaidCount;
			confirm.NormalTicketCount = account.PveTickets;
			confirm.NormalTicketRemainSec = m_servers.Data.TicketRefillSec;
			confirm.PotionStackItem = new StackInventoryItem(new StackItemTableID(character.EquipPotion), character.StackItems.GetValueOrDefault(character.EquipPotion));
			return confirm;
		}

		/// <summary>
		/// The sweep tickets' maximum raised by that many, each step for its gems (ExtinctTicketGems
		/// by the maximum it reaches), the new places filled; a step past the last or gems short are
		/// refused (result 1).
		/// </summary>
		ExtinctTicketAddConfirmPacket AddExtinctTickets(ServerData.Account account, int count)
		{
			ExtinctTicketAddConfirmPacket confirm = new ExtinctTicketAddConfirmPacket();
			int gems = 0, step;
			bool known = count > 0;
			for (int max = account.ExtinctMaxTickets + 1; max <= account.ExtinctMaxTickets + count; max++)
			{
				known &= m_servers.Data.ExtinctTicketGems.TryGetValue(max, out step);
				gems += step;
			}
			if (!known || gems > account.Gem)
				confirm.Result = (ExtinctTicketAddConfirmPacket.ResultType)1;
			else
			{
				account.Gem -= gems;
				account.ExtinctMaxTickets += count;
				account.ExtinctTickets += count;
			}
			confirm.RemainTicketCount = account.ExtinctTickets;
			confirm.MaxTicketCount = account.ExtinctMaxTickets;
			confirm.AccExtinctGemUseCount = account.ExtinctPaidCount;
			confirm.RemainGold = new Gold(account.Gold);
			confirm.RemainGem = new Gem(account.Gem);
			return confirm;
		}

		/// <summary>The stage's items, given to the character as the account's next items.</summary>
		static List<ServerData.Item> GrantItems(ServerData.Account account, ServerData.Character character, ServerData.Stage stage)
		{
			List<ServerData.Item> rewards = new List<ServerData.Item>();
			long nextID = 1;
			foreach (ServerData.Character c in account.Characters)
				c.Items.ForEach(i => nextID = System.Math.Max(nextID, i.ItemID + 1));
			foreach (ServerData.Item item in stage.Items)
				rewards.Add(new ServerData.Item { ItemID = nextID++, ItemTableID = item.ItemTableID, EquipIndex = item.EquipIndex, Level = item.Level });
			character.Items.AddRange(rewards);
			return rewards;
		}
	}
}
