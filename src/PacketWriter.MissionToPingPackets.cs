internal static partial class PacketWriter
{
    /// <summary>
    /// Each method in this class builds one packet in the same fixed sequence: ReserveHeaderSpace,
    /// then the ID as a short, then the fields through WriteStream, then WriteHeader. This method
    /// writes MissionInfoKey followed by RequestKey. No field gets a name, tag or length from this
    /// method, so the layout is defined only by the order of the calls. Reordering, inserting or
    /// removing a call changes the byte sequence that anything decoding this packet has to follow.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MissionRewardRequestPacket val)
    {
        // Runs before any body byte and pairs with WriteHeader at the end. No try/finally
        // surrounds the writes between them. So an exception from any write skips WriteHeader,
        // including the NullReferenceException that a null val raises at val.ID.
        writer.ReserveHeaderSpace();

        // The explicit cast calls the writer's own Write(short) overload rather than a WriteStream
        // overload, so the ID always takes 16 bits. If the ID's type is wider than short, an
        // out-of-range value wraps in an unchecked context: 40000 becomes 40000 − 65536 = −25536.
        writer.Write((short)val.ID);
        // The compiler picks the WriteStream overload from the declared type of MissionInfoKey.
        // Changing that field's type switches its encoder without any change to this line.
        WriteStream(writer, val.MissionInfoKey);
        WriteStream(writer, val.RequestKey);

        // Closes the pair opened by ReserveHeaderSpace. Every method here writes all of its fields
        // before this call and nothing after it.
        writer.WriteHeader();
    }

    /// <summary>
    /// The body is just UpdatedMissions. Any count or element framing for it comes from that
    /// field's own WriteStream overload, not from this method.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MissionStatusUpdateConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.UpdatedMissions);

        writer.WriteHeader();
    }

    /// <summary>
    /// After the ID, the only field is RequestKey. Several other requests here have exactly this
    /// body, such as MatchMakePublicRequest, PartyListRequest and StrategyRewardRequest. On the
    /// wire, those packets differ only in the ID value.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MissionStatusUpdateRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// The four fields go out as NetID, Position, RotationY, IsRun. A decoder that takes them in
    /// any other order will misread everything after the first field it swaps.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MoveDirectionPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Position);
        WriteStream(writer, val.RotationY);
        WriteStream(writer, val.IsRun);

        writer.WriteHeader();
    }

    /// <summary>
    /// There are no fields, so the body is only the 16-bit ID between the header calls.
    /// MatchLobbyDestroyed, MultiBattleGiveUp, MultiBattlePing, RankingLeagueCancelNotify and
    /// PartyDelFromServerNotify use the same ID-only shape.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ActiveForgroundPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result and MatchRoomID come first, then HallOfFameRank. RankingLeagueStartConfirm writes the
    /// same first two fields in the same order but stops before HallOfFameRank.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.DefenceBattleStartConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.MatchRoomID);
        WriteStream(writer, val.HallOfFameRank);

        writer.WriteHeader();
    }

    /// <summary>
    /// The five battle parameters come before RequestKey. Every method in this class that writes a
    /// RequestKey writes it as the last field, and this one keeps that pattern.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.DefenceBattleStartRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.MapID);
        WriteStream(writer, val.OpponentID);
        WriteStream(writer, val.RoomID);
        WriteStream(writer, val.UsingBless);
        WriteStream(writer, val.UseNormalTicket);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// The only field after the ID is RemainStoneHP.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.DefenceModeClearPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.RemainStoneHP);

        writer.WriteHeader();
    }

    /// <summary>
    /// Has the same ID-only body as ActiveForground.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MatchLobbyDestroyedPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);

        writer.WriteHeader();
    }

    /// <summary>
    /// Same body as MissionStatusUpdateRequest: the ID, then RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MatchMakePublicRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// The ID followed only by Result. ReadyToStartConfirm and most party confirms (Del, Invite,
    /// Join, MemberBanish, MemberLeave, PublicJoin, Update) write this identical sequence.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MatchMakePublicConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);

        writer.WriteHeader();
    }

    /// <summary>
    /// NetID is the only field. MultiBattleMemberLeave, NotifyGroggyFail and NotifyGroggySuccess
    /// produce the same sequence, so only their IDs tell them apart.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MatchMakePublicNotifyPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);

        writer.WriteHeader();
    }

    /// <summary>
    /// NetID comes before State.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleActiviconPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.State);

        writer.WriteHeader();
    }

    /// <summary>
    /// Success is written before RestSeconds.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleCancelConfirmtPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Success);
        WriteStream(writer, val.RestSeconds);

        writer.WriteHeader();
    }

    /// <summary>
    /// RequestKey alone follows the ID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleCancelRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// NetID comes before Message. PartyChatPackets writes Message with no NetID in front of it.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleChatPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Message);

        writer.WriteHeader();
    }

    /// <summary>
    /// This is the longest layout in this class, with sixteen fields after the ID. Because
    /// positions are implicit, one field with a changed encoding shifts all fields written after
    /// it.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleDefenceEndPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.DefenceModeRankings);
        WriteStream(writer, val.StrategyPoint);
        WriteStream(writer, val.Gold);
        WriteStream(writer, val.StoneHP);
        WriteStream(writer, val.RestSeconds);
        WriteStream(writer, val.PotionStackItem);
        WriteStream(writer, val.PotionStackItem2);
        WriteStream(writer, val.Ranking);
        WriteStream(writer, val.RankScore);
        // The member is named playTime, in lower case, here, while RankingDefenceModeInfoConfirm
        // reads PlayTime.
        WriteStream(writer, val.playTime);
        WriteStream(writer, val.MapGrade);
        WriteStream(writer, val.RankerDefenceModeInfos);
        WriteStream(writer, val.EndTime);

        // WithPlayGuildMember and RewardStackInventoryItem follow EndTime and close the body.
        // Appending a new field after them leaves every earlier field in place. Inserting one
        // earlier shifts everything behind it.
        WriteStream(writer, val.WithPlayGuildMember);
        WriteStream(writer, val.RewardStackInventoryItem);

        writer.WriteHeader();
    }

    /// <summary>
    /// IsHost and spawnIndex lead, then the Members collection. After that come TicketCount,
    /// RemainSec, Gold and Gem, with TimeOptionInfos last.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleDefenceModeMemberInfoPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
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

    /// <summary>
    /// StartTime is the single field.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleDefenceStartPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.StartTime);

        writer.WriteHeader();
    }

    /// <summary>
    /// Has the same ID-only body as ActiveForground.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleGiveUpPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);

        writer.WriteHeader();
    }

    /// <summary>
    /// Four fields describe the other side, in this order: OtherMember, OtherRanking,
    /// OtherSuccessiveWin, OtherLeagueClass.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleMemberJoinPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.OtherMember);
        WriteStream(writer, val.OtherRanking);
        WriteStream(writer, val.OtherSuccessiveWin);
        WriteStream(writer, val.OtherLeagueClass);

        writer.WriteHeader();
    }

    /// <summary>
    /// Same sequence as MatchMakePublicNotify: the ID, then NetID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleMemberLeavePacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);

        writer.WriteHeader();
    }

    /// <summary>
    /// Only the ID is written. PingPacket, further down, also writes an Ask field.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattlePingPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result is followed by RankingBattleResult, the same field sequence as
    /// RankingLeagueEndConfirm.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattlePvpLeagueEndPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.RankingBattleResult);

        writer.WriteHeader();
    }

    /// <summary>
    /// MyHP precedes OtherHP. The order alone decides which value a decoder assigns to which side.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PvpLeagueBattleTimeoutPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.MyHP);
        WriteStream(writer, val.OtherHP);

        writer.WriteHeader();
    }

    /// <summary>
    /// Success is followed by a single RankerDefenceModeInfo. RankingDefenceModeInfoConfirm instead
    /// writes RankerInfos among its fields.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RankingDefenceModeFriendScoreConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Success);
        WriteStream(writer, val.RankerDefenceModeInfo);

        writer.WriteHeader();
    }

    /// <summary>
    /// The ID, then RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RankingDefenceModeFriendScoreRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Eleven fields follow the ID, ending with RankerInfos and TotalUserCount. StrategyPoint,
    /// RankScore, Ranking, StoneHP and MapGrade also appear in MultiBattleDefenceEnd, but in a
    /// different relative order there.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RankingDefenceModeInfoConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Success);
        WriteStream(writer, val.StrategyPoint);
        WriteStream(writer, val.StrategyRewardCount);
        WriteStream(writer, val.RankScore);
        WriteStream(writer, val.Ranking);
        WriteStream(writer, val.PlayTime);
        WriteStream(writer, val.StoneHP);
        WriteStream(writer, val.MapGrade);
        WriteStream(writer, val.IsReward);
        WriteStream(writer, val.RankerInfos);
        WriteStream(writer, val.TotalUserCount);

        writer.WriteHeader();
    }

    /// <summary>
    /// Only RequestKey follows the ID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RankingDefenceModeInfoRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Has the same ID-only body as ActiveForground.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RankingLeagueCancelNotifyPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result, then RankingBattleResult.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RankingLeagueEndConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.RankingBattleResult);

        writer.WriteHeader();
    }

    /// <summary>
    /// IsWin precedes RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RankingLeagueEndRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.IsWin);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// The overload is picked by the InfinityTower-qualified type. Its body is Success, then
    /// FriendRankerInfos.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.RankingLeagueFriendScoreConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Success);
        WriteStream(writer, val.FriendRankerInfos);

        writer.WriteHeader();
    }

    /// <summary>
    /// Also takes the InfinityTower-qualified type; its body is just RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.RankingLeagueFriendScoreRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result, then RankingLeagueInfo.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RankingLeagueInfoConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.RankingLeagueInfo);

        writer.WriteHeader();
    }

    /// <summary>
    /// Only RequestKey follows the ID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RankingLeagueInfoRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result and MatchRoomID, which are the first two fields of DefenceBattleStartConfirm without
    /// HallOfFameRank.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RankingLeagueStartConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.MatchRoomID);

        writer.WriteHeader();
    }

    /// <summary>
    /// MapID and UseGem come before RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RankingLeagueStartRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.MapID);
        WriteStream(writer, val.UseGem);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// The ID, then RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ReadyToStartRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result is the only field.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ReadyToStartConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result, StrategyPoint and StrategyRewardStep come first, with _ClientUpdater last.
    /// PetEvolveConfirm also ends with _ClientUpdater, placed right after Result.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.StrategyRewardConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.StrategyPoint);
        WriteStream(writer, val.StrategyRewardStep);
        WriteStream(writer, val._ClientUpdater);

        writer.WriteHeader();
    }

    /// <summary>
    /// RequestKey alone follows the ID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.StrategyRewardRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// spawnIndex comes before a single Member. MultiBattleDefenceModeMemberInfo writes spawnIndex
    /// after IsHost and follows it with a Members collection.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleJoinInfoPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.spawnIndex);
        WriteStream(writer, val.Member);

        writer.WriteHeader();
    }

    /// <summary>
    /// Success is the only field.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleTotalOffenseConfirm val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Success);

        writer.WriteHeader();
    }

    /// <summary>
    /// TotalOffense is the single field. This is the only method here whose type name ends in
    /// RequestPacket that writes no RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleTotalOffenseRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.TotalOffense);

        writer.WriteHeader();
    }

    /// <summary>
    /// NetID, then AttackerNetID, the same two fields that OnDamaged begins with.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.NotifyGroggyAttackMorePacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.AttackerNetID);

        writer.WriteHeader();
    }

    /// <summary>
    /// NetID is the single field.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.NotifyGroggyFailPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);

        writer.WriteHeader();
    }

    /// <summary>
    /// Same body as NotifyGroggyFail; only the ID differs.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.NotifyGroggySuccessPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);

        writer.WriteHeader();
    }

    /// <summary>
    /// NetID comes before TargetNetID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.NotifyTargetChangePacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.TargetNetID);

        writer.WriteHeader();
    }

    /// <summary>
    /// Seven fields go out in this order: NetID, AttackerNetID, IsCritical, Damage, Hp,
    /// IsLongRange, ExplorationMonsterID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.OnDamagedPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.AttackerNetID);
        WriteStream(writer, val.IsCritical);
        WriteStream(writer, val.Damage);
        WriteStream(writer, val.Hp);
        WriteStream(writer, val.IsLongRange);
        WriteStream(writer, val.ExplorationMonsterID);

        writer.WriteHeader();
    }

    /// <summary>
    /// CombatType and MapID lead, then UsingBless, InfoTime and RequestKey. UsingBless also appears
    /// in DefenceBattleStartRequest, but at a different position.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyBattleStartRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.CombatType);
        WriteStream(writer, val.MapID);
        WriteStream(writer, val.UsingBless);
        WriteStream(writer, val.InfoTime);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result, CancelInfos, RequiredGem. PartyBattleCancelFromServerNotify writes the first two in
    /// the same order without RequiredGem.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyBattleStartConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.CancelInfos);
        WriteStream(writer, val.RequiredGem);

        writer.WriteHeader();
    }

    /// <summary>
    /// MapID precedes RoomID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyBattleStartFromServerNotifyPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.MapID);
        WriteStream(writer, val.RoomID);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result, then CancelInfos.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyBattleCancelFromServerNotifyPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.CancelInfos);

        writer.WriteHeader();
    }

    /// <summary>
    /// Message is the only field. PartyChatFromServerNotify puts PartyID, UserID and ClassID in
    /// front of it.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyChatPackets val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Message);

        writer.WriteHeader();
    }

    /// <summary>
    /// PartyID, UserID and ClassID are all written before Message.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyChatFromServerNotifyPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.PartyID);
        WriteStream(writer, val.UserID);
        WriteStream(writer, val.ClassID);
        WriteStream(writer, val.Message);

        writer.WriteHeader();
    }

    /// <summary>
    /// PartyName, PartyOption, RequestKey. PartyUpdateRequest writes exactly the same sequence.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyCreateRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.PartyName);
        WriteStream(writer, val.PartyOption);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result comes before PartyID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyCreateConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.PartyID);

        writer.WriteHeader();
    }

    /// <summary>
    /// RequestKey alone follows the ID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyDelRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result is the single field.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyDelConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);

        writer.WriteHeader();
    }

    /// <summary>
    /// Has the same ID-only body as ActiveForground.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyDelFromServerNotifyPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);

        writer.WriteHeader();
    }

    /// <summary>
    /// Invitee, then RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyInviteRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Invitee);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result only.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyInviteConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);

        writer.WriteHeader();
    }

    /// <summary>
    /// PartyInfo is the only field. PartyPublicJoinAcceptFromServerNotify writes PartyInfo followed
    /// by IsAccept.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyInviteFromServerNotifyPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.PartyInfo);

        writer.WriteHeader();
    }

    /// <summary>
    /// OwnerID, PartyID, IsAccept, RequestKey. PartyPublicJoinRequest uses the same sequence
    /// without IsAccept.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyJoinRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.OwnerID);
        WriteStream(writer, val.PartyID);
        WriteStream(writer, val.IsAccept);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result is the single field.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyJoinConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);

        writer.WriteHeader();
    }

    /// <summary>
    /// IsAccept is written before InviteeCreatureInfo. PartyPublicJoinAcceptFromServerNotify puts
    /// its IsAccept after the info field instead.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyJoinFromServerNotifyPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.IsAccept);
        WriteStream(writer, val.InviteeCreatureInfo);

        writer.WriteHeader();
    }

    /// <summary>
    /// The ID, then RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyListRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result, then PartyList.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyListConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.PartyList);

        writer.WriteHeader();
    }

    /// <summary>
    /// Member is the only field. PartyMemberUpdateFromServerNotify writes Member followed by
    /// Reason.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyMemberAddFromServerNotifyPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Member);

        writer.WriteHeader();
    }

    /// <summary>
    /// UserID is the single field.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyMemberDelFromServerNotifyPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.UserID);

        writer.WriteHeader();
    }

    /// <summary>
    /// Member, then Reason.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyMemberUpdateFromServerNotifyPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Member);
        WriteStream(writer, val.Reason);

        writer.WriteHeader();
    }

    /// <summary>
    /// UserID precedes RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyMemberBanishRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.UserID);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result only.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyMemberBanishConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);

        writer.WriteHeader();
    }

    /// <summary>
    /// RequestKey alone follows the ID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyMemberLeaveRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result is the single field.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyMemberLeaveConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);

        writer.WriteHeader();
    }

    /// <summary>
    /// JoinRequesterUserID and JoinRequesterClassID come first, then IsAccept and RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyPublicJoinAcceptRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.JoinRequesterUserID);
        WriteStream(writer, val.JoinRequesterClassID);
        WriteStream(writer, val.IsAccept);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result, then Member.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyPublicJoinAcceptConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.Member);

        writer.WriteHeader();
    }

    /// <summary>
    /// PartyInfo, then IsAccept.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyPublicJoinAcceptFromServerNotifyPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.PartyInfo);
        WriteStream(writer, val.IsAccept);

        writer.WriteHeader();
    }

    /// <summary>
    /// OwnerID and PartyID come before RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyPublicJoinRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.OwnerID);
        WriteStream(writer, val.PartyID);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result only.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyPublicJoinConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);

        writer.WriteHeader();
    }

    /// <summary>
    /// RequesterCreatureInfo is the single field.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyPublicJoinFromServerNotifyPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.RequesterCreatureInfo);

        writer.WriteHeader();
    }

    /// <summary>
    /// Produces the same field sequence as PartyCreateRequest, so only the ID separates the two.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyUpdateRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.PartyName);
        WriteStream(writer, val.PartyOption);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result is the single field.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyUpdateConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);

        writer.WriteHeader();
    }

    /// <summary>
    /// PartyName and PartyOption, the same sequence as PartyUpdateRequest without the trailing
    /// RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PartyUpdateFromServerNotifyPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.PartyName);
        WriteStream(writer, val.PartyOption);

        writer.WriteHeader();
    }

    /// <summary>
    /// PetID1 precedes PetID2, so swapping these calls swaps the roles a decoder assigns to the two
    /// pets.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PetEvolveRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.PetID1);
        WriteStream(writer, val.PetID2);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result, then _ClientUpdater.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PetEvolveConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val._ClientUpdater);

        writer.WriteHeader();
    }

    /// <summary>
    /// Ask is the only field after the ID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PingPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Ask);

        writer.WriteHeader();
    }

    /// <summary>
    /// Result, then PlatformTypeList.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.AddLoginAccountConfirmPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.PlatformTypeList);

        writer.WriteHeader();
    }

    /// <summary>
    /// NewAccessToken and Platform_ID come before RequestKey, which is last as in every method here
    /// that writes one.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.AddLoginAccountRequestPacket val)
    {
        writer.ReserveHeaderSpace();

        writer.Write((short)val.ID);
        WriteStream(writer, val.NewAccessToken);
        WriteStream(writer, val.Platform_ID);
        WriteStream(writer, val.RequestKey);

        writer.WriteHeader();
    }
}
