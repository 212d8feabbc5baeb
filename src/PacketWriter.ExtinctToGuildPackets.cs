internal static partial class PacketWriter {
	/// <summary>
	/// Builds the confirm for adding extinct tickets. After the ID come six fields in fixed order,
	/// from Result to RemainGem. A reader has to consume them in exactly this order, because
	/// position is the only thing that places each value in the body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ExtinctTicketAddConfirmPacket val)
	{
		// Every overload here follows the same frame: ReserveHeaderSpace first, the ID next, then
		// the body fields, and WriteHeader last. Any new field has to go between the ID write and
		// WriteHeader to stay inside that frame.
		writer.ReserveHeaderSpace();
		// The ID is converted to short, so it must fit in -32768..32767. In an unchecked context
		// the cast keeps only the low 16 bits, so an int value of 65537 would be written as 1.
		writer.Write((short)val.ID);
		// Each field goes to the WriteStream overload chosen by its compile-time type. How Result
		// and the counters are encoded is decided there, not in this method.
		WriteStream(writer, val.Result);
		WriteStream(writer, val.RemainTicketCount);
		WriteStream(writer, val.MaxTicketCount);
		WriteStream(writer, val.AccExtinctGemUseCount);
		WriteStream(writer, val.RemainGold);
		WriteStream(writer, val.RemainGem);
		writer.WriteHeader();
	}

	/// <summary>
	/// PurchaseTicketCount comes first and RequestKey last. Every RequestPacket overload in this
	/// file writes RequestKey as its final field.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ExtinctTicketAddRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.PurchaseTicketCount);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// The body is NetID, Position, Direction, then AttackerNetID. Position uses the same overload
	/// as in FlyingDefeatResult, GroggySkillFail, GuardCounter and GuardStart, so changing that
	/// overload changes all five layouts at once.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FallingPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.NetID);
		WriteStream(writer, val.Position);
		WriteStream(writer, val.Direction);
		WriteStream(writer, val.AttackerNetID);
		writer.WriteHeader();
	}

	/// <summary>
	/// Eight fields follow the ID, with the two flags IsSmash and IsLongRange written last. A
	/// reader therefore has to consume NetID through FlyingHeight before it reaches either flag.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FlyingDefeatResultPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.NetID);
		WriteStream(writer, val.Position);
		WriteStream(writer, val.RotationY);
		WriteStream(writer, val.FlyingTimeRate);
		WriteStream(writer, val.FlyingHeight);
		WriteStream(writer, val.IsSmash);
		WriteStream(writer, val.IsLongRange);
		writer.WriteHeader();
	}

	/// <summary>
	/// DisconnectReason is the whole body; even a single-field packet keeps the reserve and header
	/// pair.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ForceDisconnectPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.DisconnectReason);
		writer.WriteHeader();
	}

	/// <summary>
	/// The body is only RequestKey. FreeForAllInfoRequest has the same layout, so on the wire only
	/// the ID tells the two apart.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FreeForAllFriendScoreRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Success is written first; every Confirm overload in this file starts its body with Result or
	/// Success. Rankers follows with no branch, so it is sent whatever Success holds.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FreeForAllFriendScoreConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Success);
		WriteStream(writer, val.Rankers);
		writer.WriteHeader();
	}

	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FreeForAllInfoRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Six scalar fields come first and the Rankers collection last. A reader sees Ranking,
	/// RankScore, TotalUserCount, MaxSerialKill and IsReward before the list.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FreeForAllInfoConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Success);
		WriteStream(writer, val.Ranking);
		WriteStream(writer, val.RankScore);
		WriteStream(writer, val.TotalUserCount);
		WriteStream(writer, val.MaxSerialKill);
		WriteStream(writer, val.IsReward);
		WriteStream(writer, val.Rankers);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FreeForAllStartConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}

	/// <summary>
	/// MapID and the UseGem flag come before RequestKey, which stays last as in the other request
	/// overloads.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FreeForAllStartRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.MapID);
		WriteStream(writer, val.UseGem);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Unlike the RequestPacket overloads, this one writes no RequestKey; BuffNetID is the whole
	/// body. BuffNetID is written by the same overload that MultiBattleShowBuffNotify uses.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleAskBuffTakePacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.BuffNetID);
		writer.WriteHeader();
	}

	/// <summary>
	/// Ten fields follow the ID. AllScores sits between RankScore and BaseHonorPoint, so the honor
	/// and total fields come only after the whole AllScores value. BaseHonorPoint, BonusHonorPoint
	/// and HonorPoint are written as three separate values; nothing here derives one from the
	/// others.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleFreeForAllEndPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.KillCount);
		WriteStream(writer, val.MaxSerialKillCount);
		WriteStream(writer, val.RankScore);
		WriteStream(writer, val.AllScores);
		WriteStream(writer, val.BaseHonorPoint);
		WriteStream(writer, val.BonusHonorPoint);
		WriteStream(writer, val.HonorPoint);
		WriteStream(writer, val.TotalUser);
		WriteStream(writer, val.TotalRanking);
		writer.WriteHeader();
	}

	/// <summary>
	/// Members is the second field, after SpawnIndex, so Position, HealthPoint and the later fields
	/// follow whatever that overload writes for the member collection. TotalGem closes the body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleFreeForAllMemberInfoPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.SpawnIndex);
		WriteStream(writer, val.Members);
		WriteStream(writer, val.Position);
		WriteStream(writer, val.HealthPoint);
		WriteStream(writer, val.IsStart);
		WriteStream(writer, val.TicketCount);
		WriteStream(writer, val.RemainSec);
		WriteStream(writer, val.TotalGem);
		writer.WriteHeader();
	}

	/// <summary>
	/// The Scores collection is the whole body, written by the overload for its type.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleFreeForAllScoreNotifyPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Scores);
		writer.WriteHeader();
	}

	/// <summary>
	/// SerialKillCount is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleFreeForAllSerialKillNotifyPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.SerialKillCount);
		writer.WriteHeader();
	}

	/// <summary>
	/// Three fields in order: TotalDamage, UserCount, ElapsedSec.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleFreeForAllStartPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.TotalDamage);
		WriteStream(writer, val.UserCount);
		WriteStream(writer, val.ElapsedSec);
		writer.WriteHeader();
	}

	/// <summary>
	/// BuffNetID, then the Shown flag, then TakerNetID. All three are written unconditionally, so
	/// TakerNetID goes out even when Shown is false.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleShowBuffNotifyPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.BuffNetID);
		WriteStream(writer, val.Shown);
		WriteStream(writer, val.TakerNetID);
		writer.WriteHeader();
	}

	/// <summary>
	/// VillageServerID is written first here but last in BattleFriendInviteNotify. The same field
	/// sits at different offsets in the two packets, so their readers cannot share field-order
	/// code.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.BattleFriendInviteCancelPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.VillageServerID);
		WriteStream(writer, val.UserID);
		WriteStream(writer, val.UserName);
		WriteStream(writer, val.CreatureName);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result is the whole body. Several other confirm overloads have this same layout, including
	/// FriendCancelInvite, FriendDelete, FriendSendTicket, RequestFriendCancel and the guild
	/// cancel, leave and grade confirms. Only the ID distinguishes them.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.BattleFriendInviteConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}

	/// <summary>
	/// Six fields follow the ID: RoomID and MapID first, the user and creature identity next, and
	/// VillageServerID last.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.BattleFriendInviteNotifyPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RoomID);
		WriteStream(writer, val.MapID);
		WriteStream(writer, val.UserID);
		WriteStream(writer, val.UserName);
		WriteStream(writer, val.CreatureName);
		WriteStream(writer, val.VillageServerID);
		writer.WriteHeader();
	}

	/// <summary>
	/// InviteUserID and the two flags IsGuildMember and IsAI precede RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.BattleFriendInviteRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.InviteUserID);
		WriteStream(writer, val.IsGuildMember);
		WriteStream(writer, val.IsAI);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// FriendInfo is the whole body. The same overload writes it in FriendInviteConfirm,
	/// FriendInviteNotify and RequestFriendAcceptConfirm, so a change there affects all four
	/// packets.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FriendAcceptNotifyPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.FriendInfo);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FriendCancelInviteConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}

	/// <summary>
	/// InviteeUserID, then RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FriendCancelInviteRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.InviteeUserID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FriendDeleteConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}

	/// <summary>
	/// DeleteUserID, then RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FriendDeleteRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.DeleteUserID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// FriendUserID is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FriendDeletedNotifyPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.FriendUserID);
		writer.WriteHeader();
	}

	/// <summary>
	/// TargetUserID, then the IsSentInvite flag.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FriendInviteCanceledNotifyPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.TargetUserID);
		WriteStream(writer, val.IsSentInvite);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result precedes FriendInfo, and FriendInfo is written even when Result reports a failure,
	/// since nothing branches on Result.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FriendInviteConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.FriendInfo);
		writer.WriteHeader();
	}

	/// <summary>
	/// FriendInfo is the whole body, with the same layout as FriendAcceptNotify apart from the ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FriendInviteNotifyPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.FriendInfo);
		writer.WriteHeader();
	}

	/// <summary>
	/// InviteUserID, then RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FriendInviteRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.InviteUserID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result, then three collections, then Reflush last. The names SendInvitations and
	/// ReceiveInviations are used as declared, and their order here fixes the order on the wire.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FriendOnlineInfoConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.FriendInfos);
		WriteStream(writer, val.SendInvitations);
		WriteStream(writer, val.ReceiveInviations);
		WriteStream(writer, val.Reflush);
		writer.WriteHeader();
	}

	/// <summary>
	/// RequestKey is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FriendOnlineInfoRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FriendSendTicketConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}

	/// <summary>
	/// FriendUserID, then RequestKey; MoveFriendVillageRequest has the same layout.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FriendSendTicketRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.FriendUserID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// FriendUserID, then RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MoveFriendVillageRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.FriendUserID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result comes first, then VillageIP, VillagePort, VillageID and InstantKey. Nothing branches
	/// on Result, so the connection fields are written whatever it reports.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MoveFriendVillageConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.VillageIP);
		WriteStream(writer, val.VillagePort);
		WriteStream(writer, val.VillageID);
		WriteStream(writer, val.InstantKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result, then the RandomFriendInfos collection.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RandomFriendConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.RandomFriendInfos);
		writer.WriteHeader();
	}

	/// <summary>
	/// RequestKey is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RandomFriendRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result, then FriendInfo, the same layout as FriendInviteConfirm apart from the ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RequestFriendAcceptConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.FriendInfo);
		writer.WriteHeader();
	}

	/// <summary>
	/// AcceptUserID, then RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RequestFriendAcceptRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.AcceptUserID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RequestFriendCancelConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}

	/// <summary>
	/// CancelUserID, then RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RequestFriendCancelRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.CancelUserID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Success, then the ToFriendInfos collection.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SearchUserNameConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Success);
		WriteStream(writer, val.ToFriendInfos);
		writer.WriteHeader();
	}

	/// <summary>
	/// Name comes before RequestKey; how the string is encoded is decided by the overload for its
	/// type.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SearchUserNameRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Name);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Success, then the CreatureInfos collection.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.UserCampMoveConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Success);
		WriteStream(writer, val.CreatureInfos);
		writer.WriteHeader();
	}

	/// <summary>
	/// UserID, then RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.UserCampMoveRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.UserID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Success, then CreatureInfo and CreatureRankingInfo, each written by its own type's overload.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.UserCreatureInfoConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Success);
		WriteStream(writer, val.CreatureInfo);
		WriteStream(writer, val.CreatureRankingInfo);
		writer.WriteHeader();
	}

	/// <summary>
	/// UserID and ClassID precede RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.UserCreatureInfoRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.UserID);
		WriteStream(writer, val.ClassID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// NetID, ChildNetID, then ChildIndex.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GiveBirthPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.NetID);
		WriteStream(writer, val.ChildNetID);
		WriteStream(writer, val.ChildIndex);
		writer.WriteHeader();
	}

	/// <summary>
	/// NetID is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GroggyRaidPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.NetID);
		writer.WriteHeader();
	}

	/// <summary>
	/// NetID, Position, then RotationY. GuardStart has the same layout and GuardCounter adds
	/// AttackerNetID after RotationY, so only the ID separates GroggySkillFail from GuardStart.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GroggySkillFailPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.NetID);
		WriteStream(writer, val.Position);
		WriteStream(writer, val.RotationY);
		writer.WriteHeader();
	}

	/// <summary>
	/// The same first three fields as GuardStart, with AttackerNetID appended as the fourth.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuardCounterPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.NetID);
		WriteStream(writer, val.Position);
		WriteStream(writer, val.RotationY);
		WriteStream(writer, val.AttackerNetID);
		writer.WriteHeader();
	}

	/// <summary>
	/// NetID, Position, then RotationY.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuardStartPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.NetID);
		WriteStream(writer, val.Position);
		WriteStream(writer, val.RotationY);
		writer.WriteHeader();
	}

	/// <summary>
	/// RequestKey is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuardianRebornRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result, then _ClientUpdater, written by the overload for its type.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuardianRebornConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val._ClientUpdater);
		writer.WriteHeader();
	}

	/// <summary>
	/// UserID, then RequestKey. GuildAcceptRequest and GuildForceLeaveRequest share this layout.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildAcceptCancelRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.UserID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildAcceptCancelConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}

	/// <summary>
	/// GuildName is written before GuildID, and GuildEmblemMiniInfo last.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildAcceptNotifyPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.GuildName);
		WriteStream(writer, val.GuildID);
		WriteStream(writer, val.GuildEmblemMiniInfo);
		writer.WriteHeader();
	}

	/// <summary>
	/// UserID, then RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildAcceptRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.UserID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result, then the GuildMemberInfos collection.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildAcceptConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.GuildMemberInfos);
		writer.WriteHeader();
	}

	/// <summary>
	/// RequestKey is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildAttendRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result, then TicketCount, then TicketRemainTime.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildAttendConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.TicketCount);
		WriteStream(writer, val.TicketRemainTime);
		writer.WriteHeader();
	}

	/// <summary>
	/// RequestKey is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildAttendRewardRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result, then MailBoxInfos. GuildContributionRewardConfirm puts RewardID between these two,
	/// so the two reward confirms differ in layout.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildAttendRewardConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.MailBoxInfos);
		writer.WriteHeader();
	}

	/// <summary>
	/// Six fields follow the ID; the sender's identity and ChatTitleID come before Msg, which is
	/// written last.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildChattingNotifyPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.UserID);
		WriteStream(writer, val.ClassID);
		WriteStream(writer, val.UserName);
		WriteStream(writer, val.CreatureName);
		WriteStream(writer, val.ChatTitleID);
		WriteStream(writer, val.Msg);
		writer.WriteHeader();
	}

	/// <summary>
	/// RequestKey is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildContributionRewardRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result, RewardID, then MailBoxInfos.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildContributionRewardConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.RewardID);
		WriteStream(writer, val.MailBoxInfos);
		writer.WriteHeader();
	}

	/// <summary>
	/// GuildName and GuildProveMethod precede RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildCreateRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.GuildName);
		WriteStream(writer, val.GuildProveMethod);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result, then GuildInfo and GuildMemberInfos, with Gold written last after both guild
	/// structures.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildCreateConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.GuildInfo);
		WriteStream(writer, val.GuildMemberInfos);
		WriteStream(writer, val.Gold);
		writer.WriteHeader();
	}

	/// <summary>
	/// UserID and GuildEmblemInfo precede RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildEmblemChangeRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.UserID);
		WriteStream(writer, val.GuildEmblemInfo);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result, then GuildGold.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildEmblemChangeConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.GuildGold);
		writer.WriteHeader();
	}

	/// <summary>
	/// UserID, then RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildForceLeaveRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.UserID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildForceLeaveConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}

	/// <summary>
	/// No field follows the ID, so the body is empty and the receiver can identify this packet only
	/// by its ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildForceLeaveNotifyPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		writer.WriteHeader();
	}

	/// <summary>
	/// RequestKey is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildGetOnlinePartyInviteMemberInfoRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result, then the UserInfos collection.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildGetOnlinePartyInviteMemberInfoConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.UserInfos);
		writer.WriteHeader();
	}

	/// <summary>
	/// UserID and GuildMemberGrade precede RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildGradeChangeRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.UserID);
		WriteStream(writer, val.GuildMemberGrade);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result is the whole body.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildGradeChangeConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}

	/// <summary>
	/// GuildID, then the IsAttend flag, then RequestKey. IsAttend is the second field here but the
	/// last one in GuildInfoConfirm.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildInfoRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.GuildID);
		WriteStream(writer, val.IsAttend);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result, then three guild structures in fixed order, with IsAttend written last.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildInfoConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.GuildInfo);
		WriteStream(writer, val.GuildMemberInfos);
		WriteStream(writer, val.GuildAcceptInfos);
		WriteStream(writer, val.IsAttend);
		writer.WriteHeader();
	}

	/// <summary>
	/// Message, then RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildInsertNoticeBoardRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Message);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result, then the GuildNoticeBoardInfos collection.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildInsertNoticeBoardConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.GuildNoticeBoardInfos);
		writer.WriteHeader();
	}

	/// <summary>
	/// GuildID, then RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildJoinCancelRequestPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.GuildID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}

	/// <summary>
	/// Result is the whole body, the same layout as the other result-only confirms apart from the
	/// ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildJoinCancelConfirmPacket val)
	{
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}
}
