/*
 * Serializes server packet data into a Writer through a family of static WriteStream overloads,
 * one per type, so the compiler chooses each value's encoding from its static type. A record is
 * written as its fields in a fixed sequence, and each field is handed to its own overload, so
 * nested records and arrays expand recursively. Every array overload emits a size prefix through
 * WriteArraySize and then the elements in index order. Enumerations are written as their numeric
 * value, as int or, for three of them, as byte. The methods keep no state of their own, and all
 * output goes to the Writer passed in.
 */
using Assets.Script.Engine;
using UnityEngine;
using System;
using System.Net.Sockets;
using ServerLibrary.Packets;
using System.Xml.Serialization;

internal static partial class PacketWriter
{
    /// <summary>
    /// The size prefix is written before the null check, so a null array still leaves a size entry
    /// in the stream, and a reader can always expect one; the Writer decides what WriteArraySize
    /// records for null. An empty array emits only the prefix. Otherwise each element follows in
    /// index order through the CombatInfo overload.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.CombatInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    /// <summary>
    /// The wrapper is written as its m_value member alone, so in the stream an ItemExp looks
    /// exactly like a bare value of that member's type; only its position tells a reader what it
    /// is.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.ItemExp val)
    {
        WriteStream(writer, val.m_value);
    }
    /// <summary>
    /// Writes ID, level and experience in that order, with no tags or separators added here, so a
    /// reader has to consume them in the same sequence. ItemExp goes through the wrapper overload
    /// above, which emits just m_value.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.KingdomStoneInfo val)
    {
        WriteStream(writer, val.KingdomStoneID);
        WriteStream(writer, val.ItemLevel);
        WriteStream(writer, val.ItemExp);
    }
    /// <summary>
    /// Worked case: an array of three stones produces the size prefix followed by nine values, ID,
    /// level and m_value, repeated three times.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.KingdomStoneInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    /// <summary>
    /// The upsert entry is written before the delete entry. Swapping these two calls would change
    /// the byte layout even though the same Writer receives both.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.ClientDispatchInfo val)
    {
        WriteStream(writer, val._UpsertItem);
        WriteStream(writer, val._DeleteItem);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.ClientDispatchInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    /// <summary>
    /// The result code is sent as its numeric value cast to int, so a value of 2 goes out as the
    /// int 2. The enum's type is not recorded, so the receiver has to know which ResultType to
    /// expect from the packet layout.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.ConnectKeepRewardConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.CoopBattleStartConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// Eight fields in a fixed order: identity (UserID, ClassID, Level), the two names, then
    /// ranking, score and win count. Inserting or reordering a field here shifts every later value
    /// for the reader.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.EliteRaidRankerInfo val)
    {
        WriteStream(writer, val.UserID);
        WriteStream(writer, val.ClassID);
        WriteStream(writer, val.Level);
        WriteStream(writer, val.UserName);
        WriteStream(writer, val.CreatureName);
        WriteStream(writer, val.Ranking);
        WriteStream(writer, val.RankScore);
        WriteStream(writer, val.WinCount);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.EliteRaidRankerInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.CoopEliteBattleInfoConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// Each MapID is dispatched to the overload for its own type, so the array is the prefix
    /// followed by one MapID encoding per element.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.MapID[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.CoopEliteBattleMapIDConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.CoopEliteBattleStartConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// This enum is referenced without a packet-class qualifier, resolved through the usings at the
    /// top, unlike the nested ResultType enums around it. It still goes out as an int.
    /// </summary>
    static void WriteStream(Writer writer, MultiBattleResult val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// The player's NetID comes first, then the GachaResult, which is serialized by the overload
    /// that matches its declared type.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.MultiBattleCoopEndPacket.CoopRewardItemPlayerInfo val)
    {
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.GachaResult);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.MultiBattleCoopEndPacket.CoopRewardItemPlayerInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    /// <summary>
    /// Each long passes through the scalar Int64 overload rather than a bulk copy, so every element
    /// uses the same encoding as a single Int64 field.
    /// </summary>
    static void WriteStream(Writer writer, System.Int64[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.CouponRegisterConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.CreateCreatureConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// Battle-state enums share the int encoding used for result codes, so a reader takes them with
    /// its int path.
    /// </summary>
    static void WriteStream(Writer writer, DefeatType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, GroggyType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.DisassembleConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// The prefix and element rules are the same as the other array overloads, and each ItemID is
    /// written through its own overload.
    /// </summary>
    static void WriteStream(Writer writer, ItemID[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    /// <summary>
    /// Operation codes use the same int cast as the result codes, so the enum's numeric value is
    /// all that reaches the stream.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.DispatchEndRequestPacket.OPCodeType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// Condition ID, then its value, then its state. A reader that swaps value and state would
    /// misread every later field.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.ExplorationConditionData val)
    {
        WriteStream(writer, val.ConditionID);
        WriteStream(writer, val.ExplorationConditionValue);
        WriteStream(writer, val.ExplorationConditionState);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.ExplorationConditionData[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    /// <summary>
    /// Pairs a participant's NetID with the damage credited to it, NetID first.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.ExplorationContributionData val)
    {
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Damage);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.ExplorationContributionData[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.ExplorationMonsterSpawnConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// Position and Rotation are dispatched by their own types before MaxHP. This spawn record
    /// carries only maximum HP, while MonsterInfo below carries current HP plus more state, so the
    /// two records are not interchangeable.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.MosterSpawnInfo val)
    {
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Position);
        WriteStream(writer, val.Rotation);
        WriteStream(writer, val.MaxHP);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.MosterSpawnInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.ExplorationPickUpItemConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.ExplorationStartConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// An array of n vectors becomes the prefix plus n single-vector encodings placed back to back.
    /// </summary>
    static void WriteStream(Writer writer, UnityEngine.Vector3[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    /// <summary>
    /// NetID, Score, then Contribution. The ranking array below repeats this triple once per entry.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.ExplorationRanking val)
    {
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Score);
        WriteStream(writer, val.Contribution);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.ExplorationRanking[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    /// <summary>
    /// Monster ID before its kill count. In the array form each pair follows the previous pair
    /// directly.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.ExplorationMonsterKilledData val)
    {
        WriteStream(writer, val.MonsterID);
        WriteStream(writer, val.MonsterCount);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.ExplorationMonsterKilledData[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.ZoneEnterConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// Each NetID goes through its own overload after the shared size prefix.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.NetID[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    /// <summary>
    /// Eight fields, from ZoneID to SpawnCount. IsGroggy sits between TransformIndex and
    /// SpawnCount, so a reader must take the boolean at exactly that position.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.MonsterInfo val)
    {
        WriteStream(writer, val.ZoneID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Position);
        WriteStream(writer, val.Rotation);
        WriteStream(writer, val.HP);
        WriteStream(writer, val.TransformIndex);
        WriteStream(writer, val.IsGroggy);
        WriteStream(writer, val.SpawnCount);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.MonsterInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.ExtinctStageCheckConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.ExtinctStageConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.ExtinctTicketAddConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// The cast to byte selects the Writer's byte overload instead of its int overload. In C#'s
    /// default unchecked context, an underlying value outside 0 to 255 keeps only its low eight
    /// bits, so 256 would be written as 0. The reader has to use its byte path for this field.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.ForceDisconnectPacket.Reason val)
    {
        writer.Write((byte)val);
    }
    /// <summary>
    /// The order differs from EliteRaidRankerInfo. UserId, ranking and score come first, the names
    /// next, and ClassID and Level last, so the two ranker records cannot share one reading
    /// routine.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.FreeForAllRankerInfo val)
    {
        WriteStream(writer, val.UserId);
        WriteStream(writer, val.Ranking);
        WriteStream(writer, val.RankScore);
        WriteStream(writer, val.Name);
        WriteStream(writer, val.CreatureName);
        WriteStream(writer, val.ClassID);
        WriteStream(writer, val.Level);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.FreeForAllRankerInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.FreeForAllStartConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// Follows the sequence NetID, KillCount, RankScore, the same one GuildMemberScore uses at the
    /// end of this class.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.FreeForAllScore val)
    {
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.KillCount);
        WriteStream(writer, val.RankScore);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.FreeForAllScore[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    /// <summary>
    /// Each friend-related ResultType gets its own overload because the enums are distinct nested
    /// types. All of them are cast to int in the same way.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.BattleFriendInviteConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.FriendCancelInviteConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.FriendDeleteConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.FriendInviteConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.FriendOnlineInfoConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.FriendSendTicketConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.MoveFriendVillageConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.RandomFriendConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// ConnectTime is written before the two names, after UserID, ClassID and Level.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.RandomFriendInfo val)
    {
        WriteStream(writer, val.UserID);
        WriteStream(writer, val.ClassID);
        WriteStream(writer, val.Level);
        WriteStream(writer, val.ConnectTime);
        WriteStream(writer, val.UserName);
        WriteStream(writer, val.CreatureName);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.RandomFriendInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.RequestFriendAcceptConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.RequestFriendCancelConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// LeagueClass comes first, then four pairs of a ranking and its total user count in the order
    /// PVP, InfinityTower, DefenceMode, FreeForAll. Each ranking is followed directly by the size
    /// of the population it is ranked in.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.CreatureRankingInfo val)
    {
        WriteStream(writer, val.LeagueClass);
        WriteStream(writer, val.PVPRanking);
        WriteStream(writer, val.PVPTotalUser);
        WriteStream(writer, val.InfinityTowerRanking);
        WriteStream(writer, val.InfinityTowerTotalUser);
        WriteStream(writer, val.DefenceModeRanking);
        WriteStream(writer, val.DefenceModeTotalUser);
        WriteStream(writer, val.FreeForAllRanking);
        WriteStream(writer, val.FreeForAllTotalUser);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.GuardianRebornConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildAcceptCancelConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildAcceptConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// Grades are written as int. GuildMemberInfo and GuildNoticeBoardInfo both reach this overload
    /// for their grade field, so changing its encoding changes both records.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildMemberGrade val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// The longest record here, with 21 fields. ContributionWeekKey follows the three contribution
    /// counters and IsRewardWeekKey follows IsReward. GuildBattleScoreWeekKey comes last, after
    /// RegTime, not next to GuildBattleScore. The grade goes through the int enum overload above.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildMemberInfo val)
    {
        WriteStream(writer, val.UserID);
        WriteStream(writer, val.ClassID);
        WriteStream(writer, val.GuildMemberGrade);
        WriteStream(writer, val.UserName);
        WriteStream(writer, val.CreatureName);
        WriteStream(writer, val.Level);
        WriteStream(writer, val.LastWeekContribution);
        WriteStream(writer, val.WeekContributiveness);
        WriteStream(writer, val.TotalContributiveness);
        WriteStream(writer, val.ContributionWeekKey);
        WriteStream(writer, val.GuildPoint);
        WriteStream(writer, val.ConnectTime);
        WriteStream(writer, val.IsOnline);
        WriteStream(writer, val.IsAttendReward);
        WriteStream(writer, val.IsContributionReward);
        WriteStream(writer, val.AttendDay);
        WriteStream(writer, val.GuildBattleScore);
        WriteStream(writer, val.IsReward);
        WriteStream(writer, val.IsRewardWeekKey);
        WriteStream(writer, val.RegTime);
        WriteStream(writer, val.GuildBattleScoreWeekKey);
    }
    /// <summary>
    /// Member lists follow the common array rule: a size prefix, then one full 21-field record per
    /// member.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildMemberInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildAttendConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildAttendRewardConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildContributionRewardConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// Written as a byte, like ForceDisconnectPacket.Reason, with the same truncation of values
    /// above 255. GuildInfo and GuildRandomInfo both embed it through this overload.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildProveMethod val)
    {
        writer.Write((byte)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildCreateConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// Both the level and experience wrappers are written as their m_id member alone, so each takes
    /// the encoding of that member's type.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.GuildLevel val)
    {
        WriteStream(writer, val.m_id);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.GuildExp val)
    {
        WriteStream(writer, val.m_id);
    }
    /// <summary>
    /// Three values per attendee: UserID, UserName, CreatureName.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildAttendUserInfo val)
    {
        WriteStream(writer, val.UserID);
        WriteStream(writer, val.UserName);
        WriteStream(writer, val.CreatureName);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildAttendUserInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    /// <summary>
    /// The base layer carries an index and two colours, inner then outer, and the main and sub
    /// layers carry an index and one colour each, seven values in all.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildEmblemInfo val)
    {
        WriteStream(writer, val.BaseIndex);
        WriteStream(writer, val.BaseInnerColor);
        WriteStream(writer, val.BaseOutterColor);
        WriteStream(writer, val.MainIndex);
        WriteStream(writer, val.MainColor);
        WriteStream(writer, val.SubIndex);
        WriteStream(writer, val.SubColor);
    }
    /// <summary>
    /// Eighteen fields. GuildAttendUserInfos is embedded in the middle, after GuildAttendCount and
    /// before GuildLastDayUserCount, so whatever that field's overload writes (for an array, its
    /// prefix and entries) sits inside this record. GuildProveMethod takes the byte encoding.
    /// GuildEmblem goes last.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildInfo val)
    {
        WriteStream(writer, val.GuildID);
        WriteStream(writer, val.GuildName);
        WriteStream(writer, val.LeaderUserID);
        WriteStream(writer, val.GuildNotify);
        WriteStream(writer, val.GuildRecommend);
        WriteStream(writer, val.GuildLevel);
        WriteStream(writer, val.GuildExp);
        WriteStream(writer, val.GuildGold);
        WriteStream(writer, val.GuildProveMethod);
        WriteStream(writer, val.GuildAttendCount);
        WriteStream(writer, val.GuildAttendUserInfos);
        WriteStream(writer, val.GuildLastDayUserCount);
        WriteStream(writer, val.GuildUserCount);
        WriteStream(writer, val.GuildWeekContribution);
        WriteStream(writer, val.GuildTotalContribution);
        WriteStream(writer, val.GuildContributionWeekKey);
        WriteStream(writer, val.GuildAttendDay);
        WriteStream(writer, val.GuildEmblem);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildEmblemChangeConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildForceLeaveConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildGetOnlinePartyInviteMemberInfoConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// Unlike the guild-scoped records, this one ends with the user's GuildName rather than a
    /// creature name.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.UserInfo val)
    {
        WriteStream(writer, val.UserID);
        WriteStream(writer, val.ClassID);
        WriteStream(writer, val.Level);
        WriteStream(writer, val.UserName);
        WriteStream(writer, val.GuildName);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.UserInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildGradeChangeConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildInfoConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// The same leading identity fields as RandomFriendInfo, but ConnectTime moves to the end,
    /// after both names.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildAcceptInfo val)
    {
        WriteStream(writer, val.UserID);
        WriteStream(writer, val.ClassID);
        WriteStream(writer, val.Level);
        WriteStream(writer, val.UserName);
        WriteStream(writer, val.CreatureName);
        WriteStream(writer, val.ConnectTime);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildAcceptInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildInsertNoticeBoardConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// The grade is written through the int enum overload, between CreatureName and Message.
    /// RegTime closes the record.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildNoticeBoardInfo val)
    {
        WriteStream(writer, val.UserID);
        WriteStream(writer, val.ClassID);
        WriteStream(writer, val.UserName);
        WriteStream(writer, val.CreatureName);
        WriteStream(writer, val.GuildMemberGrade);
        WriteStream(writer, val.Message);
        WriteStream(writer, val.RegTime);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildNoticeBoardInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildJoinCancelConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildJoinInfoConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// Guild identity and level come first, then a leader block (ID, two names, level, class), then
    /// the member count. GuildEmblem comes last.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildJoinInfo val)
    {
        WriteStream(writer, val.GuildID);
        WriteStream(writer, val.GuildName);
        WriteStream(writer, val.GuildLevel);
        WriteStream(writer, val.LeaderUserID);
        WriteStream(writer, val.LeaderUserName);
        WriteStream(writer, val.LeaderCreatureName);
        WriteStream(writer, val.LeaderLevel);
        WriteStream(writer, val.LeaderClassID);
        WriteStream(writer, val.GuildUserCount);
        WriteStream(writer, val.GuildEmblem);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildJoinInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildJoinConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildLeaderChangeConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildLeaveConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildNameChangeConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildNoticeBoardConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildNotifyChangeConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildProveMethodChangeConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildRandomConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// Shares the leader block with GuildJoinInfo, but GuildRecommend is inserted after GuildName
    /// and GuildProveMethod sits before the emblem, so the two records do not share a layout.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildRandomInfo val)
    {
        WriteStream(writer, val.GuildID);
        WriteStream(writer, val.GuildName);
        WriteStream(writer, val.GuildRecommend);
        WriteStream(writer, val.GuildLevel);
        WriteStream(writer, val.LeaderUserID);
        WriteStream(writer, val.LeaderUserName);
        WriteStream(writer, val.LeaderCreatureName);
        WriteStream(writer, val.LeaderLevel);
        WriteStream(writer, val.LeaderClassID);
        WriteStream(writer, val.GuildUserCount);
        WriteStream(writer, val.GuildProveMethod);
        WriteStream(writer, val.GuildEmblemInfo);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildRandomInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildRecommendChangeConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildSearchConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// Team identifiers use the byte cast, so the same 0 to 255 limit applies as for the other
    /// byte-encoded enums.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.TeamType val)
    {
        writer.Write((byte)val);
    }
    /// <summary>
    /// These result codes come from the GuildBattle namespace rather than Guild, yet they are
    /// encoded exactly like the others, as int.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.GuildBattle.GuildBattleStartConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.GuildBattle.GuildBattleWeeklyRewardConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.GuildBattle.GuildRankingInfoConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }
    /// <summary>
    /// The emblem is written third, as GuildEmblemMiniInfo, between GuildName and GuildLevel.
    /// Ranking and RankScore close the record.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildRankingInfo val)
    {
        WriteStream(writer, val.GuildID);
        WriteStream(writer, val.GuildName);
        WriteStream(writer, val.GuildEmblemMiniInfo);
        WriteStream(writer, val.GuildLevel);
        WriteStream(writer, val.Ranking);
        WriteStream(writer, val.RankScore);
    }
    static void WriteStream(Writer writer, ServerLibrary.Packets.Guild.GuildRankingInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;
        for (int i = 0; i < val.Length; ++i) { WriteStream(writer, val[i]); }
    }
    /// <summary>
    /// Three fields in the same sequence as FreeForAllScore. This is the last overload, and its
    /// NetID, KillCount and RankScore values are each dispatched to their own overload.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.GuildMemberScore val)
    {
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.KillCount);
        WriteStream(writer, val.RankScore);
    }
}
