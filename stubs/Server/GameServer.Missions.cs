// Stand-in for the game's game server: the requests of missions, quest book, sealed books,
// skills, kingdom stones, treasure chests, dispatch and rebirth. The mission status is the
// account's missions of the data file, as they stand; a finished mission's reward (a sealed book's
// earns the book), the worn title, the royal rank and its skill, the kingdom stones fed with
// materials, the treasure chests opened, the skill points bought and masteries learned or reset,
// the dispatches sent and brought back and a guardian's rebirth change the account, by the data
// file's rewards, exps and costs.
using System;
using System.Collections.Generic;
using ServerLibrary;
using ServerLibrary.Packets;
using ServerLibrary.Packets.InfinityTower;

namespace StandInServer
{
	public partial class GameServer
	{
		bool HandleMissions(Connection connection, ServerData.Account account, IPacket packet)
		{
			switch (packet.ID)
			{
				case PacketID.MissionStatusUpdateRequest:
					MissionStatusUpdateConfirmPacket status = new MissionStatusUpdateConfirmPacket();
					status.UpdatedMissions = account.Missions.ConvertAll(ToMissionSyncData).ToArray();
					connection.Send(status);
					return true;
				case PacketID.MissionRewardRequest:
					connection.Send(RewardMission(account, ((MissionRewardRequestPacket)packet).MissionInfoKey));
					return true;
				case PacketID.TitleEquipRequest:
					// A title is worn once its diary mission's reward is taken; another title, or the worn one again, takes it off.
					int title = ((TitleEquipRequestPacket)packet).TitleTableID;
					account.EquippedTitle = account.EquippedTitle == title ? 0 : title;
					connection.Send(new TitleEquipConfirmPacket { CurrentTitleTableID = account.EquippedTitle });
					return true;
				case PacketID.RoyalRankUpRequest:
					connection.Send(RoyalRankUp(account));
					return true;
				case PacketID.RoyalRankSkillChangeRequest:
					account.RoyalRankSkillIndex = ((RoyalRankSkillChangeRequestPacket)packet).RoyalRankSkillIndex;
					connection.Send(new RoyalRankSkillChangeConfirmPacket { RoyalRankSkillIndex = account.RoyalRankSkillIndex });
					return true;
				case PacketID.KingdomStoneLevelupRequest2:
					connection.Send(LevelUpKingdomStone(account, (KingdomStoneLevelupRequest2Packet)packet));
					return true;
				case PacketID.TreasureBoxInfoRequest:
					TreasureBoxInfoConfirmPacket boxes = new TreasureBoxInfoConfirmPacket();
					boxes._TreasureBoxInfos._OpenSlotMaxCount = account.TreasureBoxSlots;
					boxes._TreasureBoxInfos._TreasureBoxItems = account.TreasureBoxes.ConvertAll(ToTreasureBoxItem).ToArray();
					connection.Send(boxes);
					return true;
				case PacketID.TreasureBoxOpenStartRequest:
					connection.Send(StartOpeningTreasureBox(account, ((TreasureBoxOpenStartRequestPacket)packet)._SortNum));
					return true;
				case PacketID.TreasureBoxOpenEndRequest:
					connection.Send(OpenTreasureBox(account, (TreasureBoxOpenEndRequestPacket)packet));
					return true;
				case PacketID.GuardianRebornRequest:
					connection.Send(Reborn(account));
					return true;
				case PacketID.SkillPointPurchaseRequest:
					connection.Send(BuySkillPoints(account, ((SkillPointPurchaseRequestPacket)packet).SkillPoint));
					return true;
				case PacketID.SkillMasteryRegistRequest:
					connection.Send(LearnMasteries(account, (SkillMasteryRegistRequestPacket)packet));
					return true;
				case PacketID.SkillMasteryInitRequest:
					connection.Send(ResetMasteries(account, (SkillMasteryInitRequestPacket)packet));
					return true;
				case PacketID.DispatchStartRequest:
					connection.Send(StartDispatch(account, (DispatchStartRequestPacket)packet));
					return true;
				case PacketID.DispatchEndRequest:
					connection.Send(EndDispatch(account, ((DispatchEndRequestPacket)packet)._TableMapID.RawValue));
					return true;
				case PacketID.KingdomStoneInfoRequest:
					connection.Send(new KingdomStoneInfoConfirmPacket { KingdomStoneInfos = account.KingdomStones.ConvertAll(ToKingdomStoneInfo).ToArray() });
					return true;
			}
			return false;
		}

		/// <summary>
		/// Pays a finished mission's reward (the data file's) into the account and marks it rewarded;
		/// a mission not finished, or already rewarded, is refused (result 1).
		/// </summary>
		MissionRewardConfirmPacket RewardMission(ServerData.Account account, MissionInfoKey key)
		{
			MissionRewardConfirmPacket confirm = new MissionRewardConfirmPacket();
			ServerData.Mission mission = account.Missions.Find(m => m.Type == key.MissionType.ToString() && m.CurrentID == key.ID.RawValue);
			if (mission == null || mission.Status != MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE.ToString())
			{
				confirm.Result = (MissionRewardConfirmPacket.ResultType)1;
				return confirm;
			}
			mission.Status = MissionStatusType.MISSION_STATUS_TYPE_REWARD_COMPLETE.ToString();
			// A story mode mission starts over: its clears count again from 0 to its Repeat_Count.
			if (key.MissionType == MissionType.MISSION_TYPE_STORY_MODE)
			{
				mission.RepeatCount = 0;
				mission.Status = MissionStatusType.MISSION_STATUS_TYPE_IN_PROGRESS.ToString();
			}
			ServerData.Character character = account.Characters.Find(c => c.ClassID == account.ClassID);
			switch (mission.RewardType)
			{
				case "Gold":
					account.Gold += mission.Reward;
					confirm.RewardGold = new Gold(mission.Reward);
					break;
				case "Gem":
					account.Gem += mission.Reward;
					confirm.RewardGem = new Gem(mission.Reward);
					break;
				case "Honor":
					account.HonorPoint += mission.Reward;
					confirm.RewardHonorPoint = mission.Reward;
					break;
				case "RewardExp":
					character.Exp += mission.Reward;
					confirm.RewardExp = new Exp(mission.Reward);
					break;
			}
			account.RoyalRankExp += mission.RoyalRankExp;
			confirm.RewardRoyalRankExp = mission.RoyalRankExp;
			confirm.RoyalRankExp = account.RoyalRankExp;
			confirm.Gold = new Gold(account.Gold);
			confirm.Gem = new Gem(account.Gem);
			confirm.HonorPoint = account.HonorPoint;
			confirm.Level = new Level(character.Level);
			confirm.Exp = new Exp(character.Exp);
			confirm.UpdatedMissions = new[] { ToMissionSyncData(mission) };
			// A sealed book's mission done, the book is the player's.
			if (key.MissionType == MissionType.MISSION_TYPE_SEALEDBOOK)
				confirm.NewlyEarnedSealedBooks = new[] { mission.CurrentID };
			return confirm;
		}

		/// <summary>The next royal rank, once the rank's exp (the data file's RoyalRankExps) is reached; it costs that exp.</summary>
		RoyalRankUpConfirmPacket RoyalRankUp(ServerData.Account account)
		{
			RoyalRankUpConfirmPacket confirm = new RoyalRankUpConfirmPacket();
			List<long> exps = m_servers.Data.RoyalRankExps;
			if (account.RoyalRank > exps.Count || account.RoyalRankExp < exps[account.RoyalRank - 1])
				confirm.Result = (RoyalRankUpConfirmPacket.ResultType)1;
			else
			{
				account.RoyalRankExp -= exps[account.RoyalRank - 1];
				account.RoyalRank++;
			}
			confirm.RoyalRank = account.RoyalRank;
			confirm.RoyalRankExp = account.RoyalRankExp;
			return confirm;
		}

		/// <summary>The played character's skill points and masteries, as the character's selection gives them.</summary>
		static void SelectSkills(SelectCreatureConfirmPacket confirm, ServerData.Character character)
		{
			confirm.SP = character.SP;
			confirm.CurrentSkillMastery = SkillMasteryType.Mastery_A;
			confirm.OpenSkillMastery = SkillMasteryType.Mastery_A;
			confirm.SkillMasteryInfos = character.SkillMasteries.ConvertAll(ToSkillMasteryInfo).ToArray();
		}

		static ServerSkillMasteryInfo ToSkillMasteryInfo(ServerData.SkillMastery mastery)
		{
			return new ServerSkillMasteryInfo { SkillMasteryType = SkillMasteryType.Mastery_A, TabIndex = mastery.TabIndex, SkillMasteryIDs = (int[])mastery.IDs.Clone() };
		}

		/// <summary>Skill points for the data file's gems each; gems short, refused (result 1).</summary>
		SkillPointPurchaseConfirmPacket BuySkillPoints(ServerData.Account account, int count)
		{
			SkillPointPurchaseConfirmPacket confirm = new SkillPointPurchaseConfirmPacket();
			ServerData.Character character = account.Characters.Find(c => c.ClassID == account.ClassID);
			int cost = count * m_servers.Data.SkillPointGem;
			if (count <= 0 || cost > account.Gem)
				confirm.Result = (SkillPointPurchaseConfirmPacket.ResultType)1;
			else
			{
				account.Gem -= cost;
				character.SP += count;
				confirm.PurchaseSP = count;
			}
			confirm.RemainSP = character.SP;
			confirm.Gem = new Gem(account.Gem);
			return confirm;
		}

		/// <summary>
		/// The tab's masteries as the request names them: each one newly learned takes its skill
		/// points (the data file's); a learned one taken out, an unknown one or points short are
		/// refused (result 1).
		/// </summary>
		SkillMasteryRegistConfirmPacket LearnMasteries(ServerData.Account account, SkillMasteryRegistRequestPacket request)
		{
			SkillMasteryRegistConfirmPacket confirm = new SkillMasteryRegistConfirmPacket();
			ServerData.Character character = account.Characters.Find(c => c.ClassID == account.ClassID);
			ServerData.SkillMastery tab = character.SkillMasteries.Find(m => m.TabIndex == request.TabIndex) ?? new ServerData.SkillMastery { TabIndex = request.TabIndex };
			int[] ids = { request.SkillMasteryID_0, request.SkillMasteryID_1, request.SkillMasteryID_2, request.SkillMasteryID_3 };
			int cost = 0, sp;
			for (int i = 0; i < ids.Length; i++)
			{
				if (ids[i] == tab.IDs[i])
					continue;
				if (tab.IDs[i] >= 0 || !m_servers.Data.SkillMasterySP.TryGetValue(ids[i], out sp))
					cost = int.MaxValue;
				else if (cost != int.MaxValue)
					cost += sp;
			}
			if (cost > character.SP)
			{
				confirm.Result = (SkillMasteryRegistConfirmPacket.ResultType)1;
				return confirm;
			}
			character.SP -= cost;
			tab.IDs = ids;
			if (!character.SkillMasteries.Contains(tab))
				character.SkillMasteries.Add(tab);
			confirm.SkillMasteryInfo = ToSkillMasteryInfo(tab);
			return confirm;
		}

		/// <summary>The masteries of the tab (or of all tabs) are forgotten and their skill points given back, for the data file's gold; gold short, refused (result 1).</summary>
		SkillMasteryInitConfirmPacket ResetMasteries(ServerData.Account account, SkillMasteryInitRequestPacket request)
		{
			SkillMasteryInitConfirmPacket confirm = new SkillMasteryInitConfirmPacket();
			ServerData.Character character = account.Characters.Find(c => c.ClassID == account.ClassID);
			int gold = request.SkillInitType == SkillInitType.Tab ? m_servers.Data.SkillTabResetGold : m_servers.Data.SkillAllResetGold;
			if (gold > account.Gold)
			{
				confirm.Result = (SkillMasteryInitConfirmPacket.ResultType)1;
				return confirm;
			}
			account.Gold -= gold;
			foreach (ServerData.SkillMastery tab in character.SkillMasteries.FindAll(m => request.SkillInitType == SkillInitType.ALL || m.TabIndex == request.TabIndex))
			{
				foreach (int id in tab.IDs)
					character.SP += id >= 0 ? m_servers.Data.SkillMasterySP[id] : 0;
				character.SkillMasteries.Remove(tab);
			}
			confirm.SkillMasteryInfos = character.SkillMasteries.ConvertAll(ToSkillMasteryInfo).ToArray();
			confirm._ClientUpdater = new ClientUpdaterNotifyPacket { SkillPoints = character.SP, _Golds = new[] { new ClientUpdaterGold { _TotalGold = new Gold(account.Gold) } } };
			return confirm;
		}

		/// <summary>
		/// Sends one of the account's characters, not the one played, to a free dispatch map for the
		/// map's minutes; a character or map already away, or unknown, is refused (result 1).
		/// </summary>
		DispatchStartConfirmPacket StartDispatch(ServerData.Account account, DispatchStartRequestPacket request)
		{
			DispatchStartConfirmPacket confirm = new DispatchStartConfirmPacket();
			ServerData.DispatchMap map = m_servers.Data.DispatchMaps.Find(m => m.MapID == request._TableMapID.RawValue);
			bool free = request._ClassType != account.ClassID && account.Characters.Exists(c => c.ClassID == request._ClassType)
				&& !account.Dispatches.Exists(d => d.ClassType == request._ClassType || d.MapID == request._TableMapID.RawValue);
			if (map == null || !free)
			{
				confirm._Result = 1;
				return confirm;
			}
			ServerData.Dispatch dispatch = new ServerData.Dispatch { MapID = map.MapID, ClassType = request._ClassType, End = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + map.Minutes * 60 };
			account.Dispatches.Add(dispatch);
			confirm._ClientUpdater = new ClientUpdaterNotifyPacket { _DispatchMapInfos = new[] { new ClientDispatchInfo { _UpsertItem = new[] { ToDispatchMapInfo(dispatch) } } } };
			return confirm;
		}

		/// <summary>Brings a character back from a dispatch whose time is up, with the map's gold; one still away, refused (result 1).</summary>
		DispatchEndConfirmPacket EndDispatch(ServerData.Account account, int mapID)
		{
			DispatchEndConfirmPacket confirm = new DispatchEndConfirmPacket();
			ServerData.Dispatch dispatch = account.Dispatches.Find(d => d.MapID == mapID);
			ServerData.DispatchMap map = m_servers.Data.DispatchMaps.Find(m => m.MapID == mapID);
			if (dispatch == null || map == null || dispatch.End > DateTimeOffset.UtcNow.ToUnixTimeSeconds())
			{
				confirm._Result = 1;
				return confirm;
			}
			account.Dispatches.Remove(dispatch);
			account.Gold += map.Gold;
			confirm._ClientUpdater = new ClientUpdaterNotifyPacket
			{
				_Golds = new[] { new ClientUpdaterGold { _UpdateGold = new Gold(map.Gold), _TotalGold = new Gold(account.Gold) } },
				_DispatchMapInfos = new[] { new ClientDispatchInfo { _DeleteItem = new[] { new MapID(mapID) } } },
			};
			return confirm;
		}

		static DispatchMapInfo ToDispatchMapInfo(ServerData.Dispatch dispatch)
		{
			return new DispatchMapInfo { _TableMapID = new MapID(dispatch.MapID), _ClassType = dispatch.ClassType, _RemainTime = Math.Max(0, dispatch.End - DateTimeOffset.UtcNow.ToUnixTimeSeconds()) };
		}

		/// <summary>A character at the top class level is reborn a guardian: its first guardian level, with no exp; below it, refused (result 1).</summary>
		GuardianRebornConfirmPacket Reborn(ServerData.Account account)
		{
			GuardianRebornConfirmPacket confirm = new GuardianRebornConfirmPacket();
			ServerData.Character character = account.Characters.Find(c => c.ClassID == account.ClassID);
			if (character.Level != m_servers.Data.MaxClassLevel)
			{
				confirm.Result = (GuardianRebornConfirmPacket.ResultType)1;
				return confirm;
			}
			character.Level++;
			character.Exp = 0;
			confirm._ClientUpdater = new ClientUpdaterNotifyPacket { _Levels = new[] { new Level(character.Level) }, _Exps = new[] { new Exp(0) } };
			return confirm;
		}

		/// <summary>
		/// Feeds the materials to the stone: their exp (the data file's) raises its level, level by
		/// level, and their gold is paid; the stone is placed when it was not owned. Materials not
		/// held, or gold short, are refused (result 1).
		/// </summary>
		KingdomStoneLevelupConfirm2Packet LevelUpKingdomStone(ServerData.Account account, KingdomStoneLevelupRequest2Packet request)
		{
			KingdomStoneLevelupConfirm2Packet confirm = new KingdomStoneLevelupConfirm2Packet();
			ServerData.Character character = account.Characters.Find(c => c.ClassID == account.ClassID);
			List<int> levels;
			int exp = 0, gold = 0;
			foreach (StackInventoryItem used in request._StackInventoryItem)
			{
				ServerData.KingdomMaterial material = m_servers.Data.KingdomMaterials.Find(m => m.StackItemTableID == used.StackItemTableID.RawValue);
				if (material == null || character.StackItems.GetValueOrDefault(used.StackItemTableID.RawValue) < used.Count)
					exp = -1;
				else if (exp >= 0)
				{
					exp += material.Exp * used.Count;
					gold += material.Gold * used.Count;
				}
			}
			if (exp <= 0 || gold > account.Gold || !m_servers.Data.KingdomStoneExps.TryGetValue(request._KingdomStoneID, out levels))
			{
				confirm._Result = 1;
				return confirm;
			}
			ServerData.KingdomStone stone = account.KingdomStones.Find(k => k.KingdomStoneID == request._KingdomStoneID);
			if (stone == null)
			{
				stone = new ServerData.KingdomStone { KingdomStoneID = request._KingdomStoneID };
				account.KingdomStones.Add(stone);
			}
			stone.Exp += exp;
			while (stone.Level < levels.Count && stone.Exp >= levels[stone.Level])
				stone.Exp -= levels[stone.Level++];
			account.Gold -= gold;
			List<StackInventoryItem> left = new List<StackInventoryItem>();
			foreach (StackInventoryItem used in request._StackInventoryItem)
			{
				character.StackItems[used.StackItemTableID.RawValue] -= used.Count;
				left.Add(new StackInventoryItem(used.StackItemTableID, character.StackItems[used.StackItemTableID.RawValue]));
			}
			ClientUpdaterNotifyPacket update = new ClientUpdaterNotifyPacket();
			update._Golds = new[] { new ClientUpdaterGold { _TotalGold = new Gold(account.Gold) } };
			update._StackItems = new[] { new ClientUpdaterStackItem { _UpdateItem = left.ToArray() } };
			update._KingdomStoneInfos = new[] { ToKingdomStoneInfo(stone) };
			confirm._ClientUpdaterNotifyPacket = update;
			return confirm;
		}

		/// <summary>Puts a waiting chest into a free release slot: it opens after the data file's time.</summary>
		TreasureBoxOpenStartConfirmPacket StartOpeningTreasureBox(ServerData.Account account, int sortNum)
		{
			TreasureBoxOpenStartConfirmPacket confirm = new TreasureBoxOpenStartConfirmPacket();
			ServerData.TreasureBox box = account.TreasureBoxes.Find(b => b.SortNum == sortNum && b.OpenSlotIndex < 0);
			int slot = 0;
			while (account.TreasureBoxes.Exists(b => b.OpenSlotIndex == slot))
				slot++;
			ServerData.TreasureBoxReward reward = box != null ? m_servers.Data.TreasureBoxRewards.Find(r => r.ItemTableID == box.ItemTableID) : null;
			if (reward == null || slot >= account.TreasureBoxSlots)
			{
				confirm._Result = 1;
				return confirm;
			}
			box.OpenSlotIndex = slot;
			box.OpenEnd = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + reward.OpenSeconds;
			confirm._ClientUpdater = new ClientUpdaterNotifyPacket { _TreasureBoxs = new[] { new ClientUpdaterTreasureBox { _UpdateItem = new[] { ToTreasureBoxItem(box) } } } };
			return confirm;
		}

		/// <summary>
		/// Ends a chest: opened (its time is up, or its gems are paid) it gives its gold; thrown
		/// away it gives nothing. Too few gems, or a chest still opening, are refused (result 1).
		/// </summary>
		TreasureBoxOpenEndConfirmPacket OpenTreasureBox(ServerData.Account account, TreasureBoxOpenEndRequestPacket request)
		{
			TreasureBoxOpenEndConfirmPacket confirm = new TreasureBoxOpenEndConfirmPacket();
			ServerData.TreasureBox box = account.TreasureBoxes.Find(b => b.SortNum == request._SortNum);
			ServerData.TreasureBoxReward reward = box != null ? m_servers.Data.TreasureBoxRewards.Find(r => r.ItemTableID == box.ItemTableID) : null;
			bool open = request._OPCode != TreasureBoxOpenEndRequestPacket.OPCodeType.REMOVE;
			int cost = request._OPCode == TreasureBoxOpenEndRequestPacket.OPCodeType.USEGEM ? reward?.Cost ?? 0 : 0;
			bool ready = request._OPCode != TreasureBoxOpenEndRequestPacket.OPCodeType.SUCCESS || (box.OpenSlotIndex >= 0 && box.OpenEnd <= DateTimeOffset.UtcNow.ToUnixTimeSeconds());
			if (reward == null || cost > account.Gem || !ready)
			{
				confirm._Result = 1;
				return confirm;
			}
			account.TreasureBoxes.Remove(box);
			account.Gem -= cost;
			ClientUpdaterNotifyPacket update = new ClientUpdaterNotifyPacket();
			update._TreasureBoxs = new[] { new ClientUpdaterTreasureBox { _DeleteItem = new[] { box.SortNum } } };
			update._Gems = new[] { new ClientUpdaterGem { _UpdateGem = new Gem(0), _TotalGem = new Gem(account.Gem) } };
			if (open)
			{
				account.Gold += reward.Gold;
				update._Golds = new[] { new ClientUpdaterGold { _UpdateGold = new Gold(reward.Gold), _TotalGold = new Gold(account.Gold) } };
			}
			confirm._ClientUpdater = update;
			return confirm;
		}

		static TreasureBoxItem ToTreasureBoxItem(ServerData.TreasureBox box)
		{
			long remain = box.OpenSlotIndex < 0 ? 0 : Math.Max(0, box.OpenEnd - DateTimeOffset.UtcNow.ToUnixTimeSeconds());
			return new TreasureBoxItem { _SortNum = box.SortNum, _ItemTableID = box.ItemTableID, _OpenSlotIndex = box.OpenSlotIndex, _RemainTime = remain };
		}

		static KingdomStoneInfo ToKingdomStoneInfo(ServerData.KingdomStone stone)
		{
			return new KingdomStoneInfo { KingdomStoneID = stone.KingdomStoneID, ItemLevel = new ItemLevel((sbyte)stone.Level), ItemExp = new ItemExp(stone.Exp) };
		}

		static MissionSyncData ToMissionSyncData(ServerData.Mission mission)
		{
			MissionSyncData data = new MissionSyncData();
			data.RootKey = new MissionInfoKey { MissionType = Enum.Parse<MissionType>(mission.Type), ID = new MissionTableID(mission.RootID) };
			data.CurrentID = new MissionTableID(mission.CurrentID);
			data.RepeatCount = new MissionRepeatCount(mission.RepeatCount);
			data.MissionStatus = Enum.Parse<MissionStatusType>(mission.Status);
			return data;
		}
	}
}
