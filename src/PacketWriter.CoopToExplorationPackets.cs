/*
 * Turns packet objects into bytes on a ServerLibrary.Packets.Writer, with one private static
 * WriteStream overload per packet type in this part of the partial PacketWriter class. Every
 * overload here follows the same bracket: ReserveHeaderSpace first, then the packet's ID narrowed
 * to Int16, then each field in a fixed order, then WriteHeader last. Each field is passed to
 * another WriteStream overload, which the compiler picks from that field's static type. Nested
 * values, collections and scalars therefore all serialize through the same method name. A packet's
 * body layout is exactly the order of its WriteStream calls, so moving, adding or removing one
 * line changes the bytes produced for that packet.
 */
using System;
using ServerLibrary.Packets;
using ServerLibrary;

internal static partial class PacketWriter
{
	/// <summary>
	/// Writes the same fields in the same order as the CoopBattleStartRequestPacket overload
	/// further down. The only difference is that InfoTime is inserted just before RequestKey, so
	/// the two bodies differ by that one value alone.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, CoopEliteBattleStartRequestPacket val)
	{
		// Must be called before the ID and fields, with WriteHeader as the closing call. The same
		// pair brackets every overload here. Dropping or moving either call would make this
		// packet's bytes framed differently from every other packet written by this class.
		writer.ReserveHeaderSpace();
		// In C#'s default unchecked context, this cast keeps only the low 16 bits. An ID of 40000
		// would therefore be written as -25536; only IDs from -32768 to 32767 come through
		// unchanged.
		writer.Write((System.Int16)val.ID);
		// MapID and the fields after it are each routed to the WriteStream overload for that
		// field's declared type. Changing a field's type on the packet silently changes which
		// overload runs and how many bytes it takes.
		WriteStream(writer, val.MapID);
		WriteStream(writer, val.OpponentID);
		WriteStream(writer, val.RoomID);
		WriteStream(writer, val.UsingBless);
		WriteStream(writer, val.UseNormalTicket);
		WriteStream(writer, val.InfoTime);
		// In each overload here that writes RequestKey, it comes after every other field, so any
		// new field for such a packet would have to go before it to keep that arrangement.
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result leads, and two collections (MapIDs and RankerInfos) are interleaved with scalar
	/// ranking values. How each collection encodes its length and items is left entirely to the
	/// overload for its type.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, CoopEliteBattleInfoConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.MapIDs);
		WriteStream(writer, val.RankScore);
		WriteStream(writer, val.Ranking);
		WriteStream(writer, val.WinCount);
		WriteStream(writer, val.IsReward);
		WriteStream(writer, val.RankerInfos);
		WriteStream(writer, val.TotalUserCount);
		WriteStream(writer, val.TicketCount);
		WriteStream(writer, val.InfoTime);
		writer.WriteHeader();
	}

	/// <summary>
	/// The body is just the ID followed by RequestKey. CoopEliteBattleInfoRequest,
	/// DispatchInfoRequest, CoopEliteBattleFriendScoreRequest, ExtinctStageCheckRequest,
	/// ExplorationContributionRequest, ExplorationInfoRequest and CoopEliteBattleMapIDRequest share
	/// this exact two-field layout and differ only by ID.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, ConnectKeepRewardRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, CoopEliteBattleMapIDConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.MapIDs);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result is written first, then the two currencies, then the two inventory collections, with
	/// MailBoxInfos last.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, ConnectKeepRewardConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.Gem);
		WriteStream(writer, val.Gold);
		WriteStream(writer, val.InventoryItems);
		WriteStream(writer, val.StackInventoryItems);
		WriteStream(writer, val.MailBoxInfos);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, DefenceWaveMonsterSpawnPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.SpawnLocation);
		WriteStream(writer, val.SpawnIndex);
		WriteStream(writer, val.NetID);
		writer.WriteHeader();
	}

	/// <summary>
	/// The field sequence is IsHost, spawnIndex, Members, TicketCount, RemainSec, Gold, Gem and
	/// TimeOptionInfos. This is identical to the MultiBattleEliteCoopMemberInfoPacket overload, so
	/// both bodies have the same shape after their IDs, and a change to one layout would no longer
	/// match the other.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, MultiBattleCoopMemberInfoPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.IsHost);
		WriteStream(writer, val.spawnIndex);
		WriteStream(writer, val.Members);
		WriteStream(writer, val.TicketCount);
		WriteStream(writer, val.RemainSec);
		WriteStream(writer, val.Gold);
		WriteStream(writer, val.Gem);
		WriteStream(writer, val.TimeOptionInfos);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, CreateCreatureRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.ClassID);
		WriteStream(writer, val.CreatureName);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, CreatureTransformPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.NetID);
		WriteStream(writer, val.Index);
		writer.WriteHeader();
	}

	/// <summary>
	/// Identity and placement (NetID, Position, RotationY) come first, followed by the type values,
	/// the four flags in between, and the two distances at the end.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, DealResultPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.NetID);
		WriteStream(writer, val.Position);
		WriteStream(writer, val.RotationY);
		WriteStream(writer, val.DefeatType);
		WriteStream(writer, val.GroggyType);
		WriteStream(writer, val.KnockdownTimeMan);
		WriteStream(writer, val.IsLongRange);
		WriteStream(writer, val.StandImmediate);
		WriteStream(writer, val.FreezeHighPriority);
		WriteStream(writer, val.KnockdownDistance);
		WriteStream(writer, val.GroggydownDistance);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, DefeatOnGroggyPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.NetID);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, DisassembleRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.ItemID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, CoopEliteBattleInfoRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, DefenceStartWavePacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.WaveIndex);
		writer.WriteHeader();
	}

	/// <summary>
	/// The body is the ID alone, with no fields. CoopLevelClear, CoopSyncPlayersPos,
	/// MultiBattleExplorationModeStart, MultiBattleCoopStart, CoopTimeoutNotify,
	/// MultiBattleNoOpponent and CoopChangeHost are written the same way, so the ID is the only
	/// content that sets these packets apart.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, MultiBattleEliteCoopStartPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result comes first, then CreatureInfo, then RemainGold, with MailBoxInfos last, matching the
	/// reward confirms that also end with mail box data.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, CreateCreatureConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.CreatureInfo);
		WriteStream(writer, val.RemainGold);
		WriteStream(writer, val.MailBoxInfos);
		writer.WriteHeader();
	}

	/// <summary>
	/// Uses the same two-field layout as the ZoneEnterRequestPacket overload, ZoneID then
	/// RequestKey; only the ID separates the two.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, ZoneLeaveRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.ZoneID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// The RequestElectricShockPacket overload writes NetID, OriginNetID, AttackerNetID and Depth
	/// in this same relative order. It leaves out Position, RotationY and the two maintain-time
	/// fields that this notification carries.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, ElectricShockPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.NetID);
		WriteStream(writer, val.Position);
		WriteStream(writer, val.RotationY);
		WriteStream(writer, val.OriginNetID);
		WriteStream(writer, val.AttackerNetID);
		WriteStream(writer, val.Depth);
		WriteStream(writer, val.UseMaintainTime);
		// MaintainTime is written whatever UseMaintainTime holds, because there is no branch on
		// the flag. The body therefore has the same set of fields in both cases.
		WriteStream(writer, val.MaintainTime);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result is followed by the remaining and maximum ticket counts and then
	/// AccumulatedGemUseCount. This mirrors the ticket values near the middle of the
	/// ExtinctStageConfirmPacket body.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExtinctStageCheckConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.RemainTicketCount);
		WriteStream(writer, val.MaxTicketCount);
		WriteStream(writer, val.AccumulatedGemUseCount);
		writer.WriteHeader();
	}

	/// <summary>
	/// The fields fall into groups in this order: current totals (Level through StackItems), ticket
	/// counts and timers, the Reward-prefixed amounts, then GachaResults, MapID, SkillPoint,
	/// RestSeconds, PotionStackItem and MailBoxInfos.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExtinctStageConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.Level);
		WriteStream(writer, val.Exp);
		WriteStream(writer, val.Gold);
		WriteStream(writer, val.Gem);
		WriteStream(writer, val.HonorPoint);
		WriteStream(writer, val.Items);
		WriteStream(writer, val.StackItems);
		WriteStream(writer, val.ExtinctTicketCount);
		WriteStream(writer, val.ExtinctMaxTicketCount);
		WriteStream(writer, val.AccumulatedGemUseCount);
		WriteStream(writer, val.NormalTicketCount);
		WriteStream(writer, val.NormalTicketRemainSec);
		WriteStream(writer, val.WinExp);
		WriteStream(writer, val.RewardItems);
		WriteStream(writer, val.RewardStackItems);
		WriteStream(writer, val.RewardGold);
		WriteStream(writer, val.RewardGem);
		WriteStream(writer, val.RewardHonorPoint);
		WriteStream(writer, val.GachaResults);
		WriteStream(writer, val.MapID);
		WriteStream(writer, val.SkillPoint);
		WriteStream(writer, val.RestSeconds);
		WriteStream(writer, val.PotionStackItem);
		WriteStream(writer, val.MailBoxInfos);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, DispatchInfoRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result, MatchRoomID and HallOfFameRank are written in this order, exactly as in the
	/// CoopBattleStartConfirmPacket and ExplorationStartConfirmPacket overloads.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, CoopEliteBattleStartConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.MatchRoomID);
		WriteStream(writer, val.HallOfFameRank);
		writer.WriteHeader();
	}

	/// <summary>
	/// The underscore-prefixed fields are used as they stand: _TableMapID first, then _OPCode, then
	/// RequestKey.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, DispatchEndRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val._TableMapID);
		WriteStream(writer, val._OPCode);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, ZoneLeaveConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Success);
		WriteStream(writer, val.ZoneID);
		writer.WriteHeader();
	}

	/// <summary>
	/// PotionStackItem and PotionStackItem2 are written back to back. RewardGachaResults, the two
	/// Gacha inventory collections and GachaResult are separate fields, each written once in the
	/// order shown.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, MultiBattleExplorationModeEndPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.Level);
		WriteStream(writer, val.Exp);
		WriteStream(writer, val.SkillPoint);
		WriteStream(writer, val.PotionStackItem);
		WriteStream(writer, val.PotionStackItem2);
		WriteStream(writer, val.TotalGold);
		WriteStream(writer, val.TotalGem);
		WriteStream(writer, val.Akkad);
		WriteStream(writer, val.TotalHonorPoint);
		WriteStream(writer, val.RewardGachaResults);
		WriteStream(writer, val.MvpAkkad);
		WriteStream(writer, val.InventoryItems);
		WriteStream(writer, val.StackInventoryItems);
		WriteStream(writer, val.GachaInventoryItems);
		WriteStream(writer, val.GachaStackItems);
		WriteStream(writer, val.GachaResult);
		WriteStream(writer, val.PickUpItems);
		WriteStream(writer, val.MailBoxInfos);
		WriteStream(writer, val.Damage);
		WriteStream(writer, val.TotalDamage);
		WriteStream(writer, val.ExplorationRankingInfos);
		WriteStream(writer, val.ExplorationConditions);
		WriteStream(writer, val.ExplorationEventTriggerIDs);
		WriteStream(writer, val.ExplorationKillMonsters);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, CoopEliteBattleFriendScoreRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExtinctStageCheckRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// AttackerNetID follows Position and RotationY here, the same placement ElectricShockPacket
	/// uses. DeadPacket is different and writes the attacker before the position.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, DeepSleepPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.NetID);
		WriteStream(writer, val.Position);
		WriteStream(writer, val.RotationY);
		WriteStream(writer, val.AttackerNetID);
		writer.WriteHeader();
	}

	/// <summary>
	/// The body is the ID followed by the single _DispatchMapInfos value, whose encoding belongs to
	/// the overload for its type.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, DispatchInfoConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val._DispatchMapInfos);
		writer.WriteHeader();
	}

	/// <summary>
	/// PicUpItemID, PickUpCount and TriggerEventID precede RequestKey. The odd spelling of the
	/// first field is the packet's own member name.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExplorationPickUpItemRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.PicUpItemID);
		WriteStream(writer, val.PickUpCount);
		WriteStream(writer, val.TriggerEventID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// These twenty-five fields, from Result through WithPlayGuildMember, reappear in exactly this
	/// order in the MultiBattleEliteCoopEndPacket overload. There they come after four leading
	/// score fields, so the two layouts share everything from Result onward.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, MultiBattleCoopEndPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.VictoryCount);
		WriteStream(writer, val.DefeatCount);
		WriteStream(writer, val.WinningStreak);
		WriteStream(writer, val.CoopRewardItemPlayerInfos);
		WriteStream(writer, val.Level);
		WriteStream(writer, val.Exp);
		WriteStream(writer, val.SkillPoint);
		WriteStream(writer, val.TicketCount);
		WriteStream(writer, val.RemainSec);
		WriteStream(writer, val.RestSeconds);
		WriteStream(writer, val.PotionStackItem);
		WriteStream(writer, val.PotionStackItem2);
		WriteStream(writer, val.TotalGold);
		WriteStream(writer, val.TotalGem);
		WriteStream(writer, val.TotalHonorPoint);
		WriteStream(writer, val.RewardGachaResults);
		WriteStream(writer, val.InventoryItems);
		WriteStream(writer, val.StackInventoryItems);
		WriteStream(writer, val.MailBoxInfos);
		WriteStream(writer, val.Ranking);
		WriteStream(writer, val.Contribution);
		WriteStream(writer, val.Damage);
		WriteStream(writer, val.TotalDamage);
		WriteStream(writer, val.WithPlayGuildMember);
		writer.WriteHeader();
	}

	/// <summary>
	/// This differs from the coop member info layout in several ways. It adds MyNetID,
	/// MemberSpawnIndexs, Positions, IsStart, TriggerCondition and TriggerEventIDs, and it writes
	/// TicketRemainTime where the coop packets write RemainSec.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, MultiBattleExplorationMemberInfoPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.IsHost);
		WriteStream(writer, val.MyNetID);
		WriteStream(writer, val.Members);
		WriteStream(writer, val.MemberSpawnIndexs);
		WriteStream(writer, val.Positions);
		WriteStream(writer, val.IsStart);
		WriteStream(writer, val.TriggerCondition);
		WriteStream(writer, val.TriggerEventIDs);
		WriteStream(writer, val.TicketCount);
		WriteStream(writer, val.TicketRemainTime);
		WriteStream(writer, val.Gold);
		WriteStream(writer, val.Gem);
		WriteStream(writer, val.TimeOptionInfos);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, CoopLevelClearPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		writer.WriteHeader();
	}

	/// <summary>
	/// Score, ScoreList, ContributionList and TotalRanking are the only elite-specific fields, and
	/// they are written before Result. Everything after TotalRanking matches the
	/// MultiBattleCoopEndPacket body field for field.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, MultiBattleEliteCoopEndPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Score);
		WriteStream(writer, val.ScoreList);
		WriteStream(writer, val.ContributionList);
		WriteStream(writer, val.TotalRanking);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.VictoryCount);
		WriteStream(writer, val.DefeatCount);
		WriteStream(writer, val.WinningStreak);
		WriteStream(writer, val.CoopRewardItemPlayerInfos);
		WriteStream(writer, val.Level);
		WriteStream(writer, val.Exp);
		WriteStream(writer, val.SkillPoint);
		WriteStream(writer, val.TicketCount);
		WriteStream(writer, val.RemainSec);
		WriteStream(writer, val.RestSeconds);
		WriteStream(writer, val.PotionStackItem);
		WriteStream(writer, val.PotionStackItem2);
		WriteStream(writer, val.TotalGold);
		WriteStream(writer, val.TotalGem);
		WriteStream(writer, val.TotalHonorPoint);
		WriteStream(writer, val.RewardGachaResults);
		WriteStream(writer, val.InventoryItems);
		WriteStream(writer, val.StackInventoryItems);
		WriteStream(writer, val.MailBoxInfos);
		WriteStream(writer, val.Ranking);
		WriteStream(writer, val.Contribution);
		WriteStream(writer, val.Damage);
		WriteStream(writer, val.TotalDamage);
		WriteStream(writer, val.WithPlayGuildMember);
		writer.WriteHeader();
	}

	/// <summary>
	/// UseNormalTicket comes just before RequestKey, the slot where the elite variant's InfoTime
	/// sits right after UseNormalTicket.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, CoopBattleStartRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.MapID);
		WriteStream(writer, val.OpponentID);
		WriteStream(writer, val.RoomID);
		WriteStream(writer, val.UsingBless);
		WriteStream(writer, val.UseNormalTicket);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, CoopSyncPlayersPosPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, MultiBattleExplorationModeStartPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		writer.WriteHeader();
	}

	/// <summary>
	/// Writes _Result then _ClientUpdater, the same body as the DispatchEndConfirmPacket overload.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, DispatchStartConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val._Result);
		WriteStream(writer, val._ClientUpdater);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, CouponRegisterRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.CouponCode);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, MultiBattleCoopStartPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, CoopTimeoutNotifyPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		writer.WriteHeader();
	}

	/// <summary>
	/// TotalStackItems is written before OffsetStackItems, so swapping these lines would swap how
	/// the two collections come out in the body.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, DisassembleConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.TotalStackItems);
		WriteStream(writer, val.OffsetStackItems);
		writer.WriteHeader();
	}

	/// <summary>
	/// FailMsg is written right after Result with no branch on Result, so it takes its place in the
	/// body whether or not the registration succeeded.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, CouponRegisterConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.FailMsg);
		WriteStream(writer, val.MailBoxInfos);
		writer.WriteHeader();
	}

	/// <summary>
	/// _ClassType precedes _TableMapID, whereas DispatchEndRequestPacket puts _TableMapID first and
	/// follows it with _OPCode. Both end with RequestKey.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, DispatchStartRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val._ClassType);
		WriteStream(writer, val._TableMapID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, RequestElectricShockEndPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.NetID);
		WriteStream(writer, val.AttackerNetID);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExplorationContributionRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExplorationMonsterSpawnConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.ZoneID);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExplorationInfoRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// DamageDatas is written before TotalDamage, the same order the exploration end packet uses
	/// for Damage and TotalDamage.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExplorationContributionConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.DamageDatas);
		WriteStream(writer, val.TotalDamage);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExtinctStageRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.MapID);
		WriteStream(writer, val.ExtinctCostType);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, CoopEliteBattleFriendScoreConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Success);
		WriteStream(writer, val.FriendRankerInfos);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, CoopBattleStartConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.MatchRoomID);
		WriteStream(writer, val.HallOfFameRank);
		writer.WriteHeader();
	}

	/// <summary>
	/// Carries no position, rotation or maintain-time values. The body is four identifiers and
	/// Depth in the order shared with ElectricShockPacket.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, RequestElectricShockPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.NetID);
		WriteStream(writer, val.OriginNetID);
		WriteStream(writer, val.AttackerNetID);
		WriteStream(writer, val.Depth);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, MultiBattleNoOpponentPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, DispatchEndConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val._Result);
		WriteStream(writer, val._ClientUpdater);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, ZoneEnterRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.ZoneID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Its order differs from the coop start requests: OpponentID comes before MatchRoomID and
	/// MapID. UseGem also sits where those requests write UseNormalTicket.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExplorationStartRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.OpponentID);
		WriteStream(writer, val.MatchRoomID);
		WriteStream(writer, val.MapID);
		WriteStream(writer, val.UsingBless);
		WriteStream(writer, val.UseGem);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// TriggerCondition and TriggerEventIDs are written in the same order they have inside the
	/// MultiBattleExplorationMemberInfoPacket body.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExplorationConditionUpdateNotifyPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.TriggerCondition);
		WriteStream(writer, val.TriggerEventIDs);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExplorationPickUpItemConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExplorationStartConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.MatchRoomID);
		WriteStream(writer, val.HallOfFameRank);
		writer.WriteHeader();
	}

	/// <summary>
	/// PicupGachaID is written before GachaResult. The field name is used exactly as the packet
	/// declares it.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExplorationGachaNotifyPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.PicupGachaID);
		WriteStream(writer, val.GachaResult);
		writer.WriteHeader();
	}

	/// <summary>
	/// This overload leads with Success rather than Result, then DamageScore, Akkad and
	/// ExplorationDayTicket.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExplorationInfoConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Success);
		WriteStream(writer, val.DamageScore);
		WriteStream(writer, val.Akkad);
		WriteStream(writer, val.ExplorationDayTicket);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, MultiBattleEliteCoopMemberInfoPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.IsHost);
		WriteStream(writer, val.spawnIndex);
		WriteStream(writer, val.Members);
		WriteStream(writer, val.TicketCount);
		WriteStream(writer, val.RemainSec);
		WriteStream(writer, val.Gold);
		WriteStream(writer, val.Gem);
		WriteStream(writer, val.TimeOptionInfos);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, CoopChangeHostPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, CoopEliteBattleMapIDRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// NetID and AttackerNetID come before Position and RotationY here, unlike DeepSleepPacket.
	/// CreatureID is written last, after DefeatType.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, DeadPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.NetID);
		WriteStream(writer, val.AttackerNetID);
		WriteStream(writer, val.Position);
		WriteStream(writer, val.RotationY);
		WriteStream(writer, val.DefeatType);
		WriteStream(writer, val.CreatureID);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, EventNotifyPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.EventInfo);
		writer.WriteHeader();
	}

	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExplorationChangeHostPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.ZoneID);
		writer.WriteHeader();
	}

	/// <summary>
	/// ZoneID leads, then the MonsterInfos collection, then RequestKey. ZoneEnterConfirmPacket also
	/// carries a MonsterInfos field, written last in its body.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, ExplorationMonsterSpawnRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.ZoneID);
		WriteStream(writer, val.MonsterInfos);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Both Result and Success are written, each unconditionally, followed by IsHost, ZoneID and
	/// the two collections UserNetIDs and MonsterInfos.
	/// </summary>
	static private void WriteStream(ServerLibrary.Packets.Writer writer, ZoneEnterConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((System.Int16)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.Success);
		WriteStream(writer, val.IsHost);
		WriteStream(writer, val.ZoneID);
		WriteStream(writer, val.UserNetIDs);
		WriteStream(writer, val.MonsterInfos);
		writer.WriteHeader();
	}
}
