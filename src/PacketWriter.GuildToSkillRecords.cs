/*
 * Serializes packet payload types onto a ServerLibrary.Packets.Writer through private static
 * WriteStream overloads, which the compiler picks from the static type of each argument. Enum
 * overloads cast the value to int, byte or sbyte and pass it to the matching Writer.Write
 * overload, so the cast alone sets how the value is written. Record overloads write their fields
 * one after another in a fixed order by calling WriteStream again for each field, recursing into
 * other overloads, including some kept elsewhere in this partial class. Array overloads write a
 * size through WriteArraySize and then each element in index order. No field tags or separators
 * are written, so the stream's layout is exactly the order of these calls, and whatever reads it
 * must consume fields in the same order and widths.
 */
using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using ServerLibrary.Packets.InfinityTower;
using ServerLibrary.Packets.LoginServer;
using UnityEngine;

internal static partial class PacketWriter
{
    /// <summary>
    /// Writes the count of GuildMemberScore entries and then each entry, using the single-entry
    /// GuildMemberScore overload kept elsewhere in this partial class.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildMemberScore[] val)
    {
        // WriteArraySize runs before the null check, so a size marker is emitted for null arrays
        // as well as non-null ones; what that marker holds for null is decided inside Writer.
        writer.WriteArraySize(val);
        // For null, nothing follows the size marker; an empty array also writes no elements,
        // because the loop below runs zero times.
        if (val == null)
            return;
        // Elements go out back to back with no separators, so a three-entry array becomes the size
        // followed by entry 0, entry 1 and entry 2. Elements are passed on without a null check of
        // their own.
        for (int index = 0; index < val.Length; ++index)
            PacketWriter.WriteStream(writer, val[index]);
    }

    /// <summary>
    /// GuildScore is written as GuildID, RankScore, then BuffZoneTaskScore, and each field goes to
    /// the overload for its declared type, so changing a field's type changes its encoding even if
    /// this method is left alone.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildScore val)
    {
        // Swapping any of these three calls moves every later value in the stream for the reader,
        // because nothing in the layout marks which field is which.
        PacketWriter.WriteStream(writer, val.GuildID);
        PacketWriter.WriteStream(writer, val.RankScore);
        PacketWriter.WriteStream(writer, val.BuffZoneTaskScore);
    }

    /// <summary>
    /// Uses the same size-then-elements layout as the GuildMemberScore array overload. With two
    /// scores, the stream is the size marker followed by GuildID, RankScore and BuffZoneTaskScore
    /// of element 0 and then of element 1, six field writes in all.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildScore[] val)
    {
        writer.WriteArraySize(val);
        if (val == null)
            return;
        for (int index = 0; index < val.Length; ++index)
            PacketWriter.WriteStream(writer, val[index]);
    }

    /// <summary>
    /// This result code is cast to int before writing. The other ResultType overloads that cast to
    /// int therefore share the same Write(int) path, whatever underlying type each enum declares.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, HalidomAskActivateConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      HallOfFameActivateHalidomConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      HallOfFameCheerConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      HallOfFameSpeechBubbleConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      HallOfFameTouchHalidomConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      LastWeekRankConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// Writes twelve fields in the order shown, ending with UserName, CreatureName and GuildName.
    /// The order of these calls sets the layout, not the order in which the type declares its
    /// members.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, LastWeekTotalRankerInfo val)
    {
        PacketWriter.WriteStream(writer, val.UserID);
        PacketWriter.WriteStream(writer, val.ClassID);
        PacketWriter.WriteStream(writer, val.Ranking);
        PacketWriter.WriteStream(writer, val.RankScore);
        PacketWriter.WriteStream(writer, val.Stage);
        PacketWriter.WriteStream(writer, val.InfinityTowerLevel);
        PacketWriter.WriteStream(writer, val.PlayTime);
        PacketWriter.WriteStream(writer, val.Level);
        PacketWriter.WriteStream(writer, val.CheerCount);
        PacketWriter.WriteStream(writer, val.UserName);
        PacketWriter.WriteStream(writer, val.CreatureName);
        PacketWriter.WriteStream(writer, val.GuildName);
    }

    /// <summary>
    /// Each element goes through the LastWeekTotalRankerInfo overload above, so every entry adds
    /// its twelve fields after the size marker.
    /// </summary>
    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      LastWeekTotalRankerInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null)
            return;
        for (int index = 0; index < val.Length; ++index)
            PacketWriter.WriteStream(writer, val[index]);
    }

    /// <summary>
    /// Each string is passed to the single-string overload kept elsewhere in this partial class,
    /// which decides how an individual null string is encoded. A null array is handled here by the
    /// size marker and the early return.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, string[] val)
    {
        writer.WriteArraySize(val);
        if (val == null)
            return;
        for (int index = 0; index < val.Length; ++index)
            PacketWriter.WriteStream(writer, val[index]);
    }

    /// <summary>
    /// RankType is written through the int overload, like most enum values in this file.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, RankType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, IAPEndConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// Writes twenty-seven fields. The counts and their RemainSec or RemainTime partners come
    /// first, followed by the collections, the Reward fields and the last three values.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ShopResultProduct val)
    {
        PacketWriter.WriteStream(writer, val.Gem);
        PacketWriter.WriteStream(writer, val.Gold);
        PacketWriter.WriteStream(writer, val.TicketCount);
        PacketWriter.WriteStream(writer, val.TicketRemainSec);
        PacketWriter.WriteStream(writer, val.DefenceTicketCount);
        PacketWriter.WriteStream(writer, val.DefenceTicketRemainTime);
        PacketWriter.WriteStream(writer, val.LeagueTicketCount);
        PacketWriter.WriteStream(writer, val.LeagueTicketRemainTime);
        PacketWriter.WriteStream(writer, val.FfaTicketCount);
        PacketWriter.WriteStream(writer, val.FfaTicketRemainTime);
        PacketWriter.WriteStream(writer, val.RaidTicketCount);
        PacketWriter.WriteStream(writer, val.RaidTicketCountReceive);
        PacketWriter.WriteStream(writer, val.GuildBattleTicketCount);
        PacketWriter.WriteStream(writer, val.GuildBattleTicketCountReceive);
        // InventoryItems, StackInventoryItems, FreeShopInfo, MailBoxInfos and PurchaseAttendInfos
        // are written by overloads outside this file, and their nested layouts land inline at this
        // point in the stream.
        PacketWriter.WriteStream(writer, val.InventoryItems);
        PacketWriter.WriteStream(writer, val.StackInventoryItems);
        PacketWriter.WriteStream(writer, val.HonorPoint);
        PacketWriter.WriteStream(writer, val.FreeShopInfo);
        PacketWriter.WriteStream(writer, val.MailBoxInfos);
        PacketWriter.WriteStream(writer, val.PurchaseAttendInfos);
        // The Reward fields come after the collections, so a reader that stops after
        // PurchaseAttendInfos misses these four values and Akkad, GuildPoint and MileagePoint.
        PacketWriter.WriteStream(writer, val.RewardGem);
        PacketWriter.WriteStream(writer, val.RewardGold);
        PacketWriter.WriteStream(writer, val.RewardTicketCount);
        PacketWriter.WriteStream(writer, val.RewardHonorPoint);
        PacketWriter.WriteStream(writer, val.Akkad);
        PacketWriter.WriteStream(writer, val.GuildPoint);
        PacketWriter.WriteStream(writer, val.MileagePoint);
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, PurchaseFailureReason val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// PurchaseResult writes all seven fields whatever Success holds, because no branch skips any
    /// of them. Receipt, CurrencyCode and the other values are written even when FailureReason is
    /// the meaningful part.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, PurchaseResult val)
    {
        // Success comes first in the stream, so a reader gets it before any of the remaining
        // fields.
        PacketWriter.WriteStream(writer, val.Success);
        PacketWriter.WriteStream(writer, val.Receipt);
        PacketWriter.WriteStream(writer, val.FailureReason);
        PacketWriter.WriteStream(writer, val.CurrencyCode);
        PacketWriter.WriteStream(writer, val.PriceString);
        PacketWriter.WriteStream(writer, val.PayType);
        PacketWriter.WriteStream(writer, val.Payload);
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, IAPStartConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      InfinityTowerEndConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// RankerInfo writes ten fields and puts ClassID and Level last, while LastWeekTotalRankerInfo
    /// writes ClassID second. The two layouts therefore cannot be read with each other's field
    /// order.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, RankerInfo val)
    {
        PacketWriter.WriteStream(writer, val.UserID);
        PacketWriter.WriteStream(writer, val.Ranking);
        PacketWriter.WriteStream(writer, val.RankScore);
        PacketWriter.WriteStream(writer, val.PlayTime);
        PacketWriter.WriteStream(writer, val.StageCount);
        PacketWriter.WriteStream(writer, val.InfinityTowerLevel);
        PacketWriter.WriteStream(writer, val.Name);
        PacketWriter.WriteStream(writer, val.CreatureName);
        PacketWriter.WriteStream(writer, val.ClassID);
        PacketWriter.WriteStream(writer, val.Level);
    }

    /// <summary>
    /// Writes the size marker, then the ten RankerInfo fields once per element.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, RankerInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null)
            return;
        for (int index = 0; index < val.Length; ++index)
            PacketWriter.WriteStream(writer, val[index]);
    }

    /// <summary>
    /// Writes two fields, InfinityTowerLevel and then AdvancedStartAvailable, with no framing
    /// around them.
    /// </summary>
    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      InfinityTowerAdvancedStartAvailableInfo val)
    {
        PacketWriter.WriteStream(writer, val.InfinityTowerLevel);
        PacketWriter.WriteStream(writer, val.AdvancedStartAvailable);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      InfinityTowerEnd_2_ConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      InfinityTowerStartConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// LatWeekRankerInfo writes UserID and Ranking and then CreatureInfo through an overload kept
    /// elsewhere in this partial class, so how much it writes depends on that nested layout.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, LatWeekRankerInfo val)
    {
        PacketWriter.WriteStream(writer, val.UserID);
        PacketWriter.WriteStream(writer, val.Ranking);
        PacketWriter.WriteStream(writer, val.CreatureInfo);
    }

    /// <summary>
    /// The size marker comes first, then each LatWeekRankerInfo with its nested CreatureInfo
    /// written inline.
    /// </summary>
    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      LatWeekRankerInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null)
            return;
        for (int index = 0; index < val.Length; ++index)
            PacketWriter.WriteStream(writer, val[index]);
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, ExpansionType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      InventoryExpansionConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      InviteMemberOnlineInfoConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// GuildMemberInviteInfo writes eight fields, with IsOnline and VillageID at the end, after the
    /// two name fields.
    /// </summary>
    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ServerLibrary.Packets.Guild.GuildMemberInviteInfo val)
    {
        PacketWriter.WriteStream(writer, val.UserID);
        PacketWriter.WriteStream(writer, val.ClassID);
        PacketWriter.WriteStream(writer, val.Level);
        PacketWriter.WriteStream(writer, val.ConnectTime);
        PacketWriter.WriteStream(writer, val.UserName);
        PacketWriter.WriteStream(writer, val.CreatureName);
        PacketWriter.WriteStream(writer, val.IsOnline);
        PacketWriter.WriteStream(writer, val.VillageID);
    }

    /// <summary>
    /// Each element writes its eight fields after the size marker, in index order.
    /// </summary>
    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ServerLibrary.Packets.Guild.GuildMemberInviteInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null)
            return;
        for (int index = 0; index < val.Length; ++index)
            PacketWriter.WriteStream(writer, val[index]);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      AccessoriesSelectConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      EquipmentSlotGroupChangeConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ItemComposeConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ItemLevelupConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// MaterialStackItem writes TargetItemTableID and then Count.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, MaterialStackItem val)
    {
        PacketWriter.WriteStream(writer, val.TargetItemTableID);
        PacketWriter.WriteStream(writer, val.Count);
    }

    /// <summary>
    /// A list of two materials becomes the size marker followed by TargetItemTableID and Count for
    /// element 0 and then for element 1.
    /// </summary>
    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      MaterialStackItem[] val)
    {
        writer.WriteArraySize(val);
        if (val == null)
            return;
        for (int index = 0; index < val.Length; ++index)
            PacketWriter.WriteStream(writer, val[index]);
    }

    /// <summary>
    /// ItemLevelupResult is narrowed to byte rather than widened to int. In C#'s default unchecked
    /// context, an enum value above 255 keeps only its low eight bits after this cast.
    /// </summary>
    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ItemLevelupConfirmPacket.ItemLevelupResult val)
    {
        writer.Write((byte)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ItemLockConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ItemOptionChangeConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// OptionChangeType also goes through the byte overload, unlike the int-cast result codes
    /// around it.
    /// </summary>
    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ItemOptionChangeRequestPacket.OptionChangeType val)
    {
        writer.Write((byte)val);
    }

    /// <summary>
    /// DynamicOptionPrefixType uses the int overload.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, DynamicOptionPrefixType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ItemProducedConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, ItemType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ItemSelectedConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ItemSellConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ItemUpgradeConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ItemValueChangeConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      RuneChangeConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      RuneUpgradeConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      SocketItemAppendConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      SocketItemRemoveConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      StackItemEquipConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// StackItemEquipSlotIndex is cast to sbyte, so enum values from -128 to 127 keep their sign on
    /// the stream.
    /// </summary>
    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      StackItemEquipSlotIndex val)
    {
        writer.Write((sbyte)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      StackItemSellConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// StackItemSellType is written through the byte overload.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, StackItemSellType val)
    {
        writer.Write((byte)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      UseBuffItemConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      UserLevelChangePotionConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      KingdomStoneConversionConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      KingdomStoneLevelupConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// This login result code is cast to byte, while most other ResultType overloads here cast to
    /// int, so it must be read at the byte width.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, LoginConfirmPacket.ResultType val)
    {
        writer.Write((byte)val);
    }

    /// <summary>
    /// PlatformID is written through the sbyte overload, and so is each element of the array
    /// overload below.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PlatformID val)
    {
        writer.Write((sbyte)val);
    }

    /// <summary>
    /// For three platform IDs, the stream is the size marker followed by three separate sbyte
    /// writes, one per element in index order.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PlatformID[] val)
    {
        writer.WriteArraySize(val);
        if (val == null)
            return;
        for (int index = 0; index < val.Length; ++index)
            PacketWriter.WriteStream(writer, val[index]);
    }

    /// <summary>
    /// ServerTypeEnum uses the int overload, even though it belongs to the same packet as the
    /// byte-cast login result code.
    /// </summary>
    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      LoginConfirmPacket.ServerTypeEnum val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// AccountType is cast to byte.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, AccountType val)
    {
        writer.Write((byte)val);
    }

    /// <summary>
    /// InviteType uses the int overload.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, InviteType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// OSID, MarketID, CountryID and LanguageID below are all cast to sbyte, so each goes through
    /// the same Write(sbyte) overload.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, OSID val)
    {
        writer.Write((sbyte)val);
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, MarketID val)
    {
        writer.Write((sbyte)val);
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, CountryID val)
    {
        writer.Write((sbyte)val);
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, LanguageID val)
    {
        writer.Write((sbyte)val);
    }

    /// <summary>
    /// AccountInfo writes seventeen fields in the order shown, from PlatformID to GID. Each is
    /// encoded by the overload that matches its declared type, some in this file and some elsewhere
    /// in the partial class.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, AccountInfo val)
    {
        PacketWriter.WriteStream(writer, val.PlatformID);
        PacketWriter.WriteStream(writer, val.AccountType);
        PacketWriter.WriteStream(writer, val.InviteType);
        PacketWriter.WriteStream(writer, val.InviteInfo);
        PacketWriter.WriteStream(writer, val.SmsAlarm);
        PacketWriter.WriteStream(writer, val.PushAlarm);
        PacketWriter.WriteStream(writer, val.PushTokenOS);
        PacketWriter.WriteStream(writer, val.PushToken);
        PacketWriter.WriteStream(writer, val.PhoneNum);
        // OSType, MarketID, CountryID and LanguageID come between PhoneNum and DeviceModel. Moving
        // one of them shifts the strings that follow for the reader.
        PacketWriter.WriteStream(writer, val.OSType);
        PacketWriter.WriteStream(writer, val.MarketID);
        PacketWriter.WriteStream(writer, val.CountryID);
        PacketWriter.WriteStream(writer, val.LanguageID);
        PacketWriter.WriteStream(writer, val.DeviceModel);
        PacketWriter.WriteStream(writer, val.OSVersion);
        PacketWriter.WriteStream(writer, val.AdID);
        PacketWriter.WriteStream(writer, val.GID);
    }

    /// <summary>
    /// Version writes Execute and then Data, with no framing around the pair.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Version val)
    {
        PacketWriter.WriteStream(writer, val.Execute);
        PacketWriter.WriteStream(writer, val.Data);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      NewUserNameCheckConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// MailBoxCategory uses the int overload.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, MailBoxCategory val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      MailItemReceiveAllConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      MailItemReceiveConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      NewMailConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      MileageRewardConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      MissionRewardConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// MissionRepeatCount is written as its m_value alone, with no wrapper framing, so on the
    /// stream it looks the same as a bare value of m_value's type.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, MissionRepeatCount val)
    {
        PacketWriter.WriteStream(writer, val.m_value);
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, MissionStatusType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// MissionSyncData writes RootKey, CurrentID, RepeatCount and MissionStatus in that order, and
    /// overload resolution picks each encoder from the field's declared type.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, MissionSyncData val)
    {
        PacketWriter.WriteStream(writer, val.RootKey);
        PacketWriter.WriteStream(writer, val.CurrentID);
        PacketWriter.WriteStream(writer, val.RepeatCount);
        PacketWriter.WriteStream(writer, val.MissionStatus);
    }

    /// <summary>
    /// Writes the size marker, then the four MissionSyncData fields once per element.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, MissionSyncData[] val)
    {
        writer.WriteArraySize(val);
        if (val == null)
            return;
        for (int index = 0; index < val.Length; ++index)
            PacketWriter.WriteStream(writer, val[index]);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      DefenceBattleStartConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      MatchMakePublicConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// DefenceModeRanking writes NetID and then Score.
    /// </summary>
    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      MultiBattleDefenceEndPacket.DefenceModeRanking val)
    {
        PacketWriter.WriteStream(writer, val.NetID);
        PacketWriter.WriteStream(writer, val.Score);
    }

    /// <summary>
    /// Two rankings become the size marker followed by NetID and Score for element 0 and then for
    /// element 1.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, MultiBattleDefenceEndPacket.DefenceModeRanking[] val)
    {
        writer.WriteArraySize(val);
        if (val == null)
            return;
        for (int index = 0; index < val.Length; ++index)
            PacketWriter.WriteStream(writer, val[index]);
    }

    /// <summary>
    /// RankerDefenceModeInfo writes ten fields: StoneHP and MapGrade sit between PlayTime and
    /// RankScore, and ClassID and Level come last.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, RankerDefenceModeInfo val)
    {
        PacketWriter.WriteStream(writer, val.UserId);
        PacketWriter.WriteStream(writer, val.Ranking);
        PacketWriter.WriteStream(writer, val.PlayTime);
        PacketWriter.WriteStream(writer, val.StoneHP);
        PacketWriter.WriteStream(writer, val.MapGrade);
        PacketWriter.WriteStream(writer, val.RankScore);
        PacketWriter.WriteStream(writer, val.Name);
        PacketWriter.WriteStream(writer, val.CreatureName);
        PacketWriter.WriteStream(writer, val.ClassID);
        PacketWriter.WriteStream(writer, val.Level);
    }

    /// <summary>
    /// Each element writes its ten fields after the size marker.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, RankerDefenceModeInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null)
            return;
        for (int index = 0; index < val.Length; ++index)
            PacketWriter.WriteStream(writer, val[index]);
    }

    /// <summary>
    /// AsyncRankerInfo writes its identity fields first and then Ranking, RankScore and
    /// LeagueClass.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, AsyncRankerInfo val)
    {
        PacketWriter.WriteStream(writer, val.UserID);
        PacketWriter.WriteStream(writer, val.ClassID);
        PacketWriter.WriteStream(writer, val.Level);
        PacketWriter.WriteStream(writer, val.Name);
        PacketWriter.WriteStream(writer, val.CreatureName);
        PacketWriter.WriteStream(writer, val.Ranking);
        PacketWriter.WriteStream(writer, val.RankScore);
        PacketWriter.WriteStream(writer, val.LeagueClass);
    }

    /// <summary>
    /// Uses the same size-then-elements layout, with eight fields per element.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, AsyncRankerInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null)
            return;
        for (int index = 0; index < val.Length; ++index)
            PacketWriter.WriteStream(writer, val[index]);
    }

    /// <summary>
    /// RankingBattleResult writes ten fields. The AsyncRankerInfo field is written inline through
    /// its own overload, so its whole nested layout sits between Successive_win and HonorPoint.
    /// </summary>
    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      RankingBattleResult val)
    {
        PacketWriter.WriteStream(writer, val.Ranking);
        PacketWriter.WriteStream(writer, val.RankScore);
        PacketWriter.WriteStream(writer, val.WinCount);
        PacketWriter.WriteStream(writer, val.LoseCount);
        PacketWriter.WriteStream(writer, val.Successive_win);
        // Whatever the nested overload writes for AsyncRankerInfo comes before HonorPoint, so a
        // change to that nested layout also moves the last four fields here.
        PacketWriter.WriteStream(writer, val.AsyncRankerInfo);
        PacketWriter.WriteStream(writer, val.HonorPoint);
        PacketWriter.WriteStream(writer, val.RewardHonorPoint);
        PacketWriter.WriteStream(writer, val.RestSeconds);
        PacketWriter.WriteStream(writer, val.CurrentLeagueClass);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      RankingLeagueEndConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      RankingLeagueInfoConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// RankingLeagueInfo writes sixteen fields. LeagueRankerInfos and BestRankerInfos are written
    /// through their own overloads in the middle of the record, before BestSuccessiveWin.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, RankingLeagueInfo val)
    {
        PacketWriter.WriteStream(writer, val.LeagueClass);
        PacketWriter.WriteStream(writer, val.PreLeagueClass);
        PacketWriter.WriteStream(writer, val.Ranking);
        PacketWriter.WriteStream(writer, val.RankScore);
        PacketWriter.WriteStream(writer, val.IsReward);
        // The two ranker collections come right after IsReward, so their lengths decide where the
        // win and total counts start in the stream.
        PacketWriter.WriteStream(writer, val.LeagueRankerInfos);
        PacketWriter.WriteStream(writer, val.BestRankerInfos);
        PacketWriter.WriteStream(writer, val.BestSuccessiveWin);
        PacketWriter.WriteStream(writer, val.SuccessiveWin);
        PacketWriter.WriteStream(writer, val.TotalWin);
        PacketWriter.WriteStream(writer, val.TotalLose);
        PacketWriter.WriteStream(writer, val.TotalUser);
        PacketWriter.WriteStream(writer, val.RankTotalUser);
        PacketWriter.WriteStream(writer, val.TotalRanking);
        PacketWriter.WriteStream(writer, val.LeagueChangeNotice);
        PacketWriter.WriteStream(writer, val.PrePlayCount);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      RankingLeagueStartConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ReadyToStartConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      StrategyRewardConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      PartyBattleStartConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// PartyBattleCancelInfo writes Reason first and then UserID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, PartyBattleCancelInfo val)
    {
        PacketWriter.WriteStream(writer, val.Reason);
        PacketWriter.WriteStream(writer, val.UserID);
    }

    /// <summary>
    /// Each cancel entry adds Reason and UserID after the size marker.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, PartyBattleCancelInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null)
            return;
        for (int index = 0; index < val.Length; ++index)
            PacketWriter.WriteStream(writer, val[index]);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      PartyBattleCancelFromServerNotifyPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// PartyOption uses the int overload, and PartyInfo's PartyOption field is written after
    /// PartyName.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, PartyOption val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      PartyCreateConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      PartyDelConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      PartyInviteConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// PartyInfo writes seven fields, from PartyName to OwnerName, in the order shown.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, PartyInfo val)
    {
        PacketWriter.WriteStream(writer, val.PartyName);
        PacketWriter.WriteStream(writer, val.PartyOption);
        PacketWriter.WriteStream(writer, val.PartyID);
        PacketWriter.WriteStream(writer, val.OwnerID);
        PacketWriter.WriteStream(writer, val.ClassID);
        PacketWriter.WriteStream(writer, val.OwnerLevel);
        PacketWriter.WriteStream(writer, val.OwnerName);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      PartyJoinConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      PartyListConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// The nested PartyInfo is written through its own overload before CurrentMemberCount, so the
    /// count comes after the whole party record.
    /// </summary>
    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      PartyInfoWithMemberCount val)
    {
        PacketWriter.WriteStream(writer, val.PartyInfo);
        PacketWriter.WriteStream(writer, val.CurrentMemberCount);
    }

    /// <summary>
    /// Two entries become the size marker, then party record 0 with its count, then party record 1
    /// with its count.
    /// </summary>
    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      PartyInfoWithMemberCount[] val)
    {
        writer.WriteArraySize(val);
        if (val == null)
            return;
        for (int index = 0; index < val.Length; ++index)
            PacketWriter.WriteStream(writer, val[index]);
    }

    /// <summary>
    /// PartyMemberUpdateReason uses the int overload.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, PartyMemberUpdateReason val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      PartyMemberBanishConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      PartyMemberLeaveConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      PartyPublicJoinAcceptConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      PartyPublicJoinConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      PartyUpdateConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      PetEvolveConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      AddLoginAccountConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ProofTowerEndConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ProofTowerInfoConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ProofTowerStartConfirmPacket.ResultType val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// PvpSide uses the int overload.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, PvpSide val)
    {
        writer.Write((int)val);
    }

    /// <summary>
    /// ShopProductOpenState is cast to byte, and so is ShopProductPurchaseState below.
    /// </summary>
    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ShopProductOpenState val)
    {
        writer.Write((byte)val);
    }

    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ShopProductPurchaseState val)
    {
        writer.Write((byte)val);
    }

    /// <summary>
    /// ShopProductStateInfo writes ShopID, the two state fields, PurchaseCount and then the two
    /// remaining-seconds fields.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ShopProductStateInfo val)
    {
        PacketWriter.WriteStream(writer, val.ShopID);
        PacketWriter.WriteStream(writer, val.OpenState);
        PacketWriter.WriteStream(writer, val.PurchaseState);
        PacketWriter.WriteStream(writer, val.PurchaseCount);
        PacketWriter.WriteStream(writer, val.NextAvailableRemainSec);
        PacketWriter.WriteStream(writer, val.OpenRemainSec);
    }

    /// <summary>
    /// Each element adds its six fields after the size marker, in index order.
    /// </summary>
    private static void WriteStream(
      ServerLibrary.Packets.Writer writer,
      ShopProductStateInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null)
            return;
        for (int index = 0; index < val.Length; ++index)
            PacketWriter.WriteStream(writer, val[index]);
    }

    /// <summary>
    /// SkillGrownLockID, like MissionRepeatCount, is written as its m_value alone, with nothing
    /// around it.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, SkillGrownLockID val)
    {
        PacketWriter.WriteStream(writer, val.m_value);
    }
}
