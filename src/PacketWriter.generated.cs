internal static partial class PacketWriter {
	/// <summary>
	/// Serializes a guild join info request. Every method in this class uses the same frame: it
	/// reserves the header, writes the packet ID as a short, writes the packet's fields, then calls
	/// WriteHeader. What is said about the frame here applies to all the methods below.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildJoinInfoRequestPacket val) {
		// The reservation comes before anything else so the header slot sits at the front of the
		// output. Writing the ID first would put the header after it.
		writer.ReserveHeaderSpace();
		// The explicit short cast picks Writer.Write(short) whatever type ID is declared as, so
		// the ID always takes two bytes. In the default unchecked context, an int ID of 70000
		// would be stored as 70000 − 65536 = 4464.
		writer.Write((short)val.ID);
		// Each field is encoded by the WriteStream overload that matches the field's compile-time
		// type. Changing a field's type in the packet class therefore changes which encoder runs
		// here, and so changes the bytes produced.
		WriteStream(writer, val.RequestKey);
		// WriteHeader is called only after the last field, so whatever it records sees the
		// complete body. Moving it earlier would leave the later fields out.
		writer.WriteHeader();
	}
	/// <summary>
	/// Result is written first, then GuildJoinInfos. No tags or markers are written between fields,
	/// so a reader must take them in exactly this order.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildJoinInfoConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.GuildJoinInfos);
		writer.WriteHeader();
	}
	/// <summary>
	/// GuildID comes before RequestKey. Swapping the two lines changes the wire layout without any
	/// error at compile time.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildJoinRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.GuildID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes Result, GuildProveMethod, GuildInfo, GuildMemberInfos and then GuildJoinInfo. The
	/// position of each field is its only identity on the wire, so any reordering or insertion here
	/// must be matched on the reading side.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildJoinConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.GuildProveMethod);
		WriteStream(writer, val.GuildInfo);
		WriteStream(writer, val.GuildMemberInfos);
		WriteStream(writer, val.GuildJoinInfo);
		writer.WriteHeader();
	}
	/// <summary>
	/// UserID comes before RequestKey. In every request writer in this class that carries a
	/// RequestKey, that key is the last field written before WriteHeader.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildLeaderChangeRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.UserID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Only Result follows the ID. The body is therefore the ID plus whatever the Result overload
	/// emits.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildLeaderChangeConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}
	/// <summary>
	/// Has the same layout as GuildJoinInfoRequestPacket, with RequestKey alone after the ID. Only
	/// the ID value tells the two packets apart.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildLeaveRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Result is the only field, the same shape as the other guild confirm packets that carry just
	/// a status.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildLeaveConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}
	/// <summary>
	/// GuildName is written before RequestKey, using the same field order as
	/// GuildSearchRequestPacket.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildNameChangeRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.GuildName);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// After Result, Gem is written, so the reply to a name change carries a Gem value alongside
	/// the status.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildNameChangeConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.Gem);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes only RequestKey after the ID, the same shape as the other parameterless guild
	/// requests.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildNoticeBoardRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// The member here is spelled guildNoticeBoardInfos with a lowercase first letter. It is still
	/// written by name, after Result.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildNoticeBoardConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.guildNoticeBoardInfos);
		writer.WriteHeader();
	}
	/// <summary>
	/// Notify comes before RequestKey, following the pattern of one setting value followed by the
	/// key.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildNotifyChangeRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Notify);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Result is the only field in this reply.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildNotifyChangeConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}
	/// <summary>
	/// The packet has no fields: val is read only for its ID. The body is just the two ID bytes
	/// between the header calls.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildNotifyUpdateGuildInfoPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		writer.WriteHeader();
	}
	/// <summary>
	/// GuildProveMethod comes before RequestKey. The same member name is also written, in a
	/// different position, by GuildJoinConfirmPacket.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildProveMethodChangeRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.GuildProveMethod);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Result is the only field.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildProveMethodChangeConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes only RequestKey after the ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildRandomRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Result is followed by GuildRandomInfos. GuildSearchConfirmPacket writes the same two members
	/// in the same order.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildRandomConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.GuildRandomInfos);
		writer.WriteHeader();
	}
	/// <summary>
	/// Recommend comes before RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildRecommendChangeRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Recommend);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Result is the only field.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildRecommendChangeConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}
	/// <summary>
	/// GuildName comes before RequestKey, the same order as in GuildNameChangeRequestPacket. Only
	/// the ID distinguishes the two on the wire.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildSearchRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.GuildName);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes the GuildRandomInfos member, just as GuildRandomConfirmPacket does. Both bodies are
	/// Result followed by that list.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildSearchConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.GuildRandomInfos);
		writer.WriteHeader();
	}
	/// <summary>
	/// NetID is the only field. GuildBattleBuffZoneLeavePacket has the identical layout.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.GuildBattleBuffZoneEnterPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.NetID);
		writer.WriteHeader();
	}
	/// <summary>
	/// Has the same body as the enter packet, NetID alone, so only the ID separates enter from
	/// leave.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.GuildBattleBuffZoneLeavePacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.NetID);
		writer.WriteHeader();
	}
	/// <summary>
	/// Carries no fields, so the body is only the ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.GuildBattleBuffZoneActivatePacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		writer.WriteHeader();
	}
	/// <summary>
	/// TeamType is the only field. The start, complete and cancel packets share this layout and
	/// differ only by ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.GuildBattleBuffZoneStartPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.TeamType);
		writer.WriteHeader();
	}
	/// <summary>
	/// TeamType alone, the same layout as GuildBattleBuffZoneStartPacket.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.GuildBattleBuffZoneCompletePacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.TeamType);
		writer.WriteHeader();
	}
	/// <summary>
	/// TeamType alone again. A reader has to branch on the ID to know which of the three events it
	/// received.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.GuildBattleBuffZoneCancelPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.TeamType);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes the two emblem infos, MyGuildEmblemInfo then TargetGuildEmblemInfo. After them come
	/// the two rankings, in the same My-then-Target order.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.GuildBattleJoinNotifyPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.MyGuildEmblemInfo);
		WriteStream(writer, val.TargetGuildEmblemInfo);
		WriteStream(writer, val.MyTeamRanking);
		WriteStream(writer, val.TargetTeamRanking);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes eleven fields after the ID. IsHost comes first, then MyCreaturePos, then creature
	/// infos, spawn indexes and team types as My/Target pairs, and finally TicketCount, Gold and
	/// Gem. Each pair puts My before Target, and a reader must follow that order.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.GuildBattleMemberInfoPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.IsHost);
		WriteStream(writer, val.MyCreaturePos);
		WriteStream(writer, val.MyCreatureInfos);
		WriteStream(writer, val.TargetCreatureInfos);
		WriteStream(writer, val.MyTeamSpawnIndexs);
		WriteStream(writer, val.TargetTeamSpawnIndexs);
		WriteStream(writer, val.MyTeamType);
		WriteStream(writer, val.TargetTeamType);
		WriteStream(writer, val.TicketCount);
		WriteStream(writer, val.Gold);
		WriteStream(writer, val.Gem);
		writer.WriteHeader();
	}
	/// <summary>
	/// Result is the only field.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.GuildBattleSearchResultNotifyPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes MapID, GuildID, OpponentID, RoomID and UseGem, then RequestKey last. Six fields
	/// follow the ID in total.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.GuildBattleStartRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.MapID);
		WriteStream(writer, val.GuildID);
		WriteStream(writer, val.OpponentID);
		WriteStream(writer, val.RoomID);
		WriteStream(writer, val.UseGem);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Result comes first, then MatchRoomID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.GuildBattleStartConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.MatchRoomID);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes only RequestKey after the ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.GuildBattleWeeklyRewardRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// After Result, the currencies are written in the order Gem, Gold, HonorPoint, followed by
	/// MailBoxInfos. Note that GuildBattleMemberInfoPacket writes Gold before Gem.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.GuildBattleWeeklyRewardConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.Gem);
		WriteStream(writer, val.Gold);
		WriteStream(writer, val.HonorPoint);
		WriteStream(writer, val.MailBoxInfos);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes only RequestKey after the ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.GuildRankingInfoRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes Result, Ranking, RankScore, TotalGuildCount, IsReward, GuildRankingInfos and then
	/// TicketCount. The list sits between scalar fields, so a reader must decode the list
	/// completely before it can read TicketCount.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.GuildRankingInfoConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.Ranking);
		WriteStream(writer, val.RankScore);
		WriteStream(writer, val.TotalGuildCount);
		WriteStream(writer, val.IsReward);
		WriteStream(writer, val.GuildRankingInfos);
		WriteStream(writer, val.TicketCount);
		writer.WriteHeader();
	}
	/// <summary>
	/// Carries no fields, so the body is only the ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.MultiGuildBattleStartPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		writer.WriteHeader();
	}
	/// <summary>
	/// This type is taken from ServerLibrary.Packets directly, not from the GuildBattle namespace
	/// its neighbours use. Overload selection uses the full type name. Scores is written before
	/// GuildScores.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattleGuildBattleScoreNotifyPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Scores);
		WriteStream(writer, val.GuildScores);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes thirteen fields after the ID, from Result through Disconnect. The order interleaves
	/// scores, rewards and ticket state, so every field's offset depends on the encoded size of the
	/// fields before it, including the AllScores and GuildScores collections.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildBattle.MultiGuildBattleEndPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.Score);
		WriteStream(writer, val.Ranking);
		WriteStream(writer, val.AllScores);
		WriteStream(writer, val.GuildScores);
		WriteStream(writer, val.MyScore);
		WriteStream(writer, val.WinWithGuildMember);
		WriteStream(writer, val.Gold);
		WriteStream(writer, val.GuildPoint);
		WriteStream(writer, val.TotalMyScore);
		WriteStream(writer, val.UseTicket);
		WriteStream(writer, val.TicketCount);
		WriteStream(writer, val.Disconnect);
		writer.WriteHeader();
	}
	/// <summary>
	/// Result comes first, then Rank. HallOfFameSpeechBubbleConfirmPacket has the same layout.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.HalidomAskActivateConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.Rank);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes only RequestKey after the ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.HalidomAskActivateRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Result comes first, then Options.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.HallOfFameActivateHalidomConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.Options);
		writer.WriteHeader();
	}
	/// <summary>
	/// SelectedBuff and Message come before RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.HallOfFameActivateHalidomRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.SelectedBuff);
		WriteStream(writer, val.Message);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes Result, Rank, CheerCount and then MailBoxInfos. Putting the list last means the
	/// scalars sit at fixed positions once the ID and Result have been read.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.HallOfFameCheerConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.Rank);
		WriteStream(writer, val.CheerCount);
		WriteStream(writer, val.MailBoxInfos);
		writer.WriteHeader();
	}
	/// <summary>
	/// UserID then ClassID, followed by RequestKey. TopRankerCreatureInfoRequestPacket writes the
	/// same trio, but puts RankType in front.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.HallOfFameCheerRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.UserID);
		WriteStream(writer, val.ClassID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Result then Rank, the same shape as HalidomAskActivateConfirmPacket.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.HallOfFameSpeechBubbleConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.Rank);
		writer.WriteHeader();
	}
	/// <summary>
	/// Message comes before RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.HallOfFameSpeechBubbleRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Message);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes Result, Options, Rank, Name, Message and then ExpireTime. This starts with the same
	/// Result and Options order as HallOfFameActivateHalidomConfirmPacket and extends it.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.HallOfFameTouchHalidomConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.Options);
		WriteStream(writer, val.Rank);
		WriteStream(writer, val.Name);
		WriteStream(writer, val.Message);
		WriteStream(writer, val.ExpireTime);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes only RequestKey after the ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.HallOfFameTouchHalidomRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes Result, then the lists RankerInfoList, MyRankInfo and SpeechInfoList. After them come
	/// RankType, the two enable flags and finally Ratio.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.LastWeekRankConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.RankerInfoList);
		WriteStream(writer, val.MyRankInfo);
		WriteStream(writer, val.SpeechInfoList);
		WriteStream(writer, val.RankType);
		WriteStream(writer, val.EnableCheer);
		WriteStream(writer, val.EnableActivate);
		WriteStream(writer, val.Ratio);
		writer.WriteHeader();
	}
	/// <summary>
	/// RankType comes before RequestKey. LastWeekRankConfirmPacket sends RankType back as its fifth
	/// field.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.LastWeekRankRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RankType);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes NetID, then PreviousHp, then CurrentHp, so the receiver gets both the old and the new
	/// value in one message.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.HpSyncPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.NetID);
		WriteStream(writer, val.PreviousHp);
		WriteStream(writer, val.CurrentHp);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes Result, DeleteReceipt, ShopTableID and then ResultProduct.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.IAPEndConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.DeleteReceipt);
		WriteStream(writer, val.ShopTableID);
		WriteStream(writer, val.ResultProduct);
		writer.WriteHeader();
	}
	/// <summary>
	/// PurchaseResult comes before RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.IAPEndRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.PurchaseResult);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes its four underscore-prefixed members in the same roles and order as
	/// IAPEndConfirmPacket: result, receipt flag, shop table ID and product. The two packets differ
	/// in type and ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.IAPEndConfirm2Packet val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val._Result);
		WriteStream(writer, val._DeleteReceipt);
		WriteStream(writer, val._ShopTableID);
		WriteStream(writer, val._ShopResultProduct);
		writer.WriteHeader();
	}
	/// <summary>
	/// _ClientRequestID comes before RequestKey. Unlike IAPEndRequestPacket, this packet does not
	/// write a PurchaseResult.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.IAPEndRequest2Packet val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val._ClientRequestID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Result comes first, then Payload.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.IAPStartConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.Payload);
		writer.WriteHeader();
	}
	/// <summary>
	/// ShopTableID and IsEventGoods come before RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.IAPStartRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.ShopTableID);
		WriteStream(writer, val.IsEventGoods);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Carries no fields, so the body is only the two ID bytes.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.IamAlivePacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes NetID, Position, RotationY, LifeTime, AttackerNetID and then HeightOffset. Two
	/// network IDs appear, the packet's own NetID and AttackerNetID, and they are told apart only
	/// by position.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InTheAirPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.NetID);
		WriteStream(writer, val.Position);
		WriteStream(writer, val.RotationY);
		WriteStream(writer, val.LifeTime);
		WriteStream(writer, val.AttackerNetID);
		WriteStream(writer, val.HeightOffset);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes thirteen fields after the ID, from Result through
	/// InfinityTowerAdvancedStartAvailableInfo. InfinityTowerEnd_2_ConfirmPacket repeats this
	/// sequence exactly and appends one more field.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.InfinityTowerEndConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.Ranking);
		WriteStream(writer, val.RankerInfos);
		WriteStream(writer, val.HonorPoint);
		WriteStream(writer, val.Gold);
		WriteStream(writer, val.Gem);
		WriteStream(writer, val.GachaResult);
		WriteStream(writer, val.InventoryItem);
		WriteStream(writer, val.StackInventoryItem);
		WriteStream(writer, val.RestSeconds);
		WriteStream(writer, val.PotionStackItem);
		WriteStream(writer, val.PotionStackItem2);
		WriteStream(writer, val.InfinityTowerAdvancedStartAvailableInfo);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes Stage, PlayTimeMillisecond, BattleResult and Canceled, then RequestKey.
	/// InfinityTowerEnd_2_RequestPacket writes an identical sequence.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.InfinityTowerEndRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Stage);
		WriteStream(writer, val.PlayTimeMillisecond);
		WriteStream(writer, val.BattleResult);
		WriteStream(writer, val.Canceled);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Matches InfinityTowerEndConfirmPacket field for field, then adds PlayMiliSecond at the end.
	/// A reader of this packet can reuse the earlier decode order and read one extra trailing
	/// field.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.InfinityTowerEnd_2_ConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.Ranking);
		WriteStream(writer, val.RankerInfos);
		WriteStream(writer, val.HonorPoint);
		WriteStream(writer, val.Gold);
		WriteStream(writer, val.Gem);
		WriteStream(writer, val.GachaResult);
		WriteStream(writer, val.InventoryItem);
		WriteStream(writer, val.StackInventoryItem);
		WriteStream(writer, val.RestSeconds);
		WriteStream(writer, val.PotionStackItem);
		WriteStream(writer, val.PotionStackItem2);
		WriteStream(writer, val.InfinityTowerAdvancedStartAvailableInfo);
		WriteStream(writer, val.PlayMiliSecond);
		writer.WriteHeader();
	}
	/// <summary>
	/// Has the same field sequence as InfinityTowerEndRequestPacket, so the two bodies are laid out
	/// identically apart from the ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.InfinityTowerEnd_2_RequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Stage);
		WriteStream(writer, val.PlayTimeMillisecond);
		WriteStream(writer, val.BattleResult);
		WriteStream(writer, val.Canceled);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Success comes first here, not Result, followed by FriendRankerInfos.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.InfinityTowerFriendScoreConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Success);
		WriteStream(writer, val.FriendRankerInfos);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes only RequestKey after the ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.InfinityTowerFriendScoreRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes Success, RankScore, Ranking, PlayTime, StageCount, InfinityTowerLevel and IsReward.
	/// After them come RankerInfos, TotalUserCount and TicketCount. RankScore precedes Ranking
	/// here, the reverse of GuildRankingInfoConfirmPacket.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.InfinityTowerInfoConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Success);
		WriteStream(writer, val.RankScore);
		WriteStream(writer, val.Ranking);
		WriteStream(writer, val.PlayTime);
		WriteStream(writer, val.StageCount);
		WriteStream(writer, val.InfinityTowerLevel);
		WriteStream(writer, val.IsReward);
		WriteStream(writer, val.RankerInfos);
		WriteStream(writer, val.TotalUserCount);
		WriteStream(writer, val.TicketCount);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes only RequestKey after the ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.InfinityTowerInfoRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes Result and TicketCount, then the LatWeekRankerInfos member, then Gold and Gem, and
	/// finally TimeOptionInfos.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.InfinityTowerStartConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.TicketCount);
		WriteStream(writer, val.LatWeekRankerInfos);
		WriteStream(writer, val.Gold);
		WriteStream(writer, val.Gem);
		WriteStream(writer, val.TimeOptionInfos);
		writer.WriteHeader();
	}
	/// <summary>
	/// InfinityTowerLevel and UsingBless come before RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.InfinityTowerStartRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.InfinityTowerLevel);
		WriteStream(writer, val.UsingBless);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Success comes first, then CreatureInfo.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.TopRankerCreatureInfoConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Success);
		WriteStream(writer, val.CreatureInfo);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes RankType, UserID and ClassID, then RequestKey. The last three match
	/// HallOfFameCheerRequestPacket.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.TopRankerCreatureInfoRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RankType);
		WriteStream(writer, val.UserID);
		WriteStream(writer, val.ClassID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// ExpansionType comes before RequestKey.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InventoryExpansionRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.ExpansionType);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Result comes first, then ExpansionCount, then Gem.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InventoryExpansionConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.ExpansionCount);
		WriteStream(writer, val.Gem);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes only RequestKey after the ID.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InventoryRequestPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.RequestKey);
		writer.WriteHeader();
	}
	/// <summary>
	/// Success comes first, then InventoryItems.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InventoryConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Success);
		WriteStream(writer, val.InventoryItems);
		writer.WriteHeader();
	}
	/// <summary>
	/// Writes Result, FriendInfos, the GuildMemeberInfos member and then Reflush. The flag is
	/// written last, after both lists.
	/// </summary>
	private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InviteMemberOnlineInfoConfirmPacket val) {
		writer.ReserveHeaderSpace();
		writer.Write((short)val.ID);
		WriteStream(writer, val.Result);
		WriteStream(writer, val.FriendInfos);
		WriteStream(writer, val.GuildMemeberInfos);
		WriteStream(writer, val.Reflush);
		writer.WriteHeader();
	}
}
